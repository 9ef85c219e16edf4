/*
 * Moves the camera after the player once StartFollow is called. Each LateUpdate tweens it toward
 * the player position plus an offset, with x fixed by the player's lane, and eases its rotation
 * toward rotationn. The offset depends on the OrientationType preference and on the bridge
 * triggers that call MovePontDown and MovePontUp. StopFollow halts following and shakes the camera
 * outside the tutorial scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollow : MonoBehaviour
{
    public bool startFollow { get; set; }

    public Vector3 offset = new Vector3(0, 2.5f, -1.25f);
    public Vector3 rotationn = new Vector3(15, 0, 0);

    private Transform lookAt;

    public GameObject findPlayer;
    public PlayerMotor playerMotor;

    void Start()
    {
        findPlayer = GameObject.FindGameObjectWithTag("Player");


        lookAt = findPlayer.transform;
        playerMotor = findPlayer.GetComponent<PlayerMotor>();

        transform.position = transform.position;

        transform.rotation = transform.rotation;
    }

    private void OnTriggerEnter(Collider other)
    {

        if (GameManager.Instance.IsDead)
        {

            if (other.tag == "MovObstacle")
            {

            }
        }

    }

    void LateUpdate()
    {
        if (!startFollow)
        {
            return;
        }

        // Lane x values: lane 0 gives -1.5, lane 1 gives 0 and lane 2 gives 1.5; any other lane
        // keeps the player's x plus offset.x.
        Vector3 desiredPosition = lookAt.position + offset;
        if (playerMotor.desiredLane == 1)
        {
            desiredPosition.x = 0;
        }

        if (playerMotor.desiredLane == 0)
        {
            desiredPosition.x = -1.5f;
        }

        if (playerMotor.desiredLane == 2)
        {
            desiredPosition.x = 1.5f;
        }

        // Starts a new one-second tween toward the current target every frame, so the camera eases
        // after a moving target.
        transform.DOMove(desiredPosition, 1);

        // Moves 10% of the remaining rotation each frame, so it closes in on rotationn without
        // ever reaching it.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotationn), 0.1f);

    }

    public void StartFollow()
    {
        startFollow = true;
        // OrientationType 1 gives a higher, farther view; other values keep the current offset.
        if(PlayerPrefs.GetInt("OrientationType") == 1)
        {
            offset = new Vector3(0, 3.25f, -2.25f);
        }
    }

    public void ChangeCam()
    {
        if(PlayerPrefs.GetInt("OrientationType") == 1)
        {
            offset = new Vector3(0, 3.25f, -2.25f);
        }
        else
        {
            offset = new Vector3(0, 2.5f, -1.25f);
        }
    }

    public void ReculCam()
    {
        transform.DOMove(new Vector3(1.83f, -1.35f, -1f), .45f);
    }

    public void StopFollow()
    {
        startFollow = false;
        Scene scene = SceneManager.GetSceneByName("TutoScene");
        if (SceneManager.GetActiveScene() != scene)
        {
            // Pauses the running follow tweens so they do not fight the shake (0.7 s, strength 1,
            // vibrato 10, randomness 50).
            transform.DOPause();
            transform.DOShakePosition(.7f, 1f, 10, 50f);
        }
    }

    public void StruggleCam()
    {
        transform.DOShakePosition(1f, 1f, 5, 90f);
    }

    public void StruggleCamStart()
    {
        // Plays every DOTween tween registered under the id Rotate haut.
        DOTween.Play("Rotate haut");
    }

    public void MovePontDown()
    {
        // Lower and flatter view (5 degrees) while on the bridge; OrientationType 1 uses a farther
        // variant.
        offset = new Vector3(0, 1.5f, -1.25f);
        rotationn = new Vector3(5, 0, 0);
        if(PlayerPrefs.GetInt("OrientationType") == 1)
        {
            offset = new Vector3(0, 2.25f, -2.25f);
        }
    }

    public void MovePontUp()
    {
        // Restores the same defaults as the field initializers, or the OrientationType 1 offset.
        offset = new Vector3(0, 2.5f, -1.25f);
        rotationn = new Vector3(15, 0, 0);
        if (PlayerPrefs.GetInt("OrientationType") == 1)
        {
            offset = new Vector3(0, 3.25f, -2.25f);
        }
    }
}

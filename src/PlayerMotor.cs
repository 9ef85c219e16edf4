/*
 * Moves the runner's CharacterController in LateUpdate once StartRunning sets isRunning. The
 * player steers between three lanes, jumps or slides, and falls under gravity, while a timer
 * raises speed and reports the gain to GameManager. OnControllerColliderHit sends each hit, by
 * tag, to a crash or catch handler. When the SlotPickManager machete flag is set, Crash, MovCrash
 * and Struggle do nothing, and the hit object's parent is disabled instead. nbStruggles counts
 * catches: the first spawns a chaser, the second calls Crash, and ResetStruggle clears the count
 * five seconds after a catch. After a crash, a chain of Invoke calls plays the chaser's DOTween
 * end sequence.
 */
using DefaultNamespace;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerMotor : MonoBehaviour {

    /// <summary>
    /// Lane x positions are measured from world x 0. Lane 0 sits at -2, lane 1 at 0 and lane 2 at
    /// +2.
    /// </summary>
    private const float LANE_DISTANCE = 2.0f;
    /// <summary>
    /// Fraction used to turn the facing toward the horizontal velocity each frame.
    /// </summary>
    private const float TURN_SPEED = 0.5f;

    //References
    [HideInInspector]
    private bool isRunning = false;
    public bool isSliding;
    /// <summary>
    /// Set by the catch handlers and used up by the next LateUpdate, which shifts the player one
    /// lane.
    /// </summary>
    private bool hasStruggled;

    int restartBool;
    /// <summary>
    /// Catches since the last reset. Reaching 2 calls Crash.
    /// </summary>
    public int nbStruggles;

    GameObject findPlayer;
    CharacterController controller;
    public float jumpForce;

    public float gravity;

    //jump
    private float verticalVelocity;

    //speed
    private float speed;
    /// <summary>
    /// LateUpdate resets this to originalSpeed every frame, so it never carries the increased
    /// speed.
    /// </summary>
    [HideInInspector]
    public float speedForScroll;

    /// <summary>
    /// Starts at 0 and is compared with Time.time. The first raise can therefore come on the first
    /// running frame if more than 2.5 s have passed since launch.
    /// </summary>
    private float speedIncreaseLastTick ;
    private float speedIncreaseTime = 2.5f;
    /// <summary>
    /// Three raises from 8 give speed 8.3, and GameManager receives 0.3. Forward motion still uses
    /// originalSpeed.
    /// </summary>
    private float speedIncreaseAmount = 0.1f;

    //lanes
    [HideInInspector]
    public int desiredLane = 1; //0:left   1:middle  2:right   for swipe
    /// <summary>
    /// Reset to 5 in Start. A 2-unit gap to the target gives an x velocity of 10 per second, and
    /// the velocity shrinks as the gap closes.
    /// </summary>
    public float turn_modifier = 5f;

    //movemment
    private Vector3 moveVector = Vector3.zero;

    //animation
    public float originalSpeed = 8;
    public Animator anim;

    /// <summary>
    /// Chaser spawned on the first catch. It stays null until then and after ResetStruggle removes
    /// it.
    /// </summary>
    public GameObject currentZekino;

    public CameraFollow camstart;


    private void Awake() 
    {
        FindObjectOfType<AudioManager>().SoundMixer.SetFloat("EQSounds", 22000f);
    }
    void Start()
    {
        // A value of 1 starts the run at once through TapToStart. The flag is then cleared so the
        // next load waits for a tap.
        restartBool = PlayerPrefs.GetInt("RestartBool");
        Debug.Log("Restart Bool "+restartBool);

        // These fixed values replace whatever the inspector set.
        jumpForce = 8.5f;
        gravity = 27f;
        speed = originalSpeed;

        nbStruggles = 0;

        // The controller and animator come from the object tagged Player, not necessarily this
        // object.
        findPlayer = GameObject.FindGameObjectWithTag("Player");
        controller = findPlayer.GetComponent<CharacterController>();
        anim = findPlayer.GetComponent<Animator>();
        anim.SetBool("Grounded", true);

        camstart = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>();

        turn_modifier = 5f;

        if(restartBool == 1)
            {
                GameManager.Instance.TapToStart();
                PlayerPrefs.SetInt("RestartBool", 0);
            }
    }

    void LateUpdate()
    {
        // Nothing moves before StartRunning or after a crash clears isRunning.
        if (!isRunning)
            return;
        if(Time.time - speedIncreaseLastTick > speedIncreaseTime)
        {
            speedIncreaseLastTick = Time.time;
            speed += speedIncreaseAmount;
            GameManager.Instance.UpdateModifier(speed - originalSpeed);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveLane(false);
            FindObjectOfType<AudioManager>().Play("Move");
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveLane(true);
            FindObjectOfType<AudioManager>().Play("Move");
        }

        // Keys and swipes are checked separately. Two moves in one frame still end inside lanes 0
        // to 2 because MoveLane clamps.
        if (MobileInputSwipe.Instance.SwipeLeft)
        {
            MoveLane(false);
            FindObjectOfType<AudioManager>().Play("Move");
        }
        
        if (MobileInputSwipe.Instance.SwipeRight)
        {
            MoveLane(true);
            FindObjectOfType<AudioManager>().Play("Move");
        }

        // The target keeps the current z and takes x from the lane. For lane 0 that gives x -2.
        Vector3 targetPosition = transform.position.z * Vector3.forward;
        if (desiredLane == 0)
            targetPosition += Vector3.left * LANE_DISTANCE;
        else if (desiredLane == 2)
            targetPosition += Vector3.right * LANE_DISTANCE;

        // A catch pushes the player one lane. From a side lane the offset is undone, back to x 0
        // and lane 1. From the middle the player goes to the side matching the sign of x: x -0.1
        // gives lane 0 and x -2.
        if(hasStruggled == true)
        {
            Vector3 pos = transform.position;
            if (desiredLane == 0)
            {
                targetPosition -= Vector3.left * LANE_DISTANCE;
                desiredLane = 1;
            }
            else if(desiredLane == 2)
            {
                targetPosition -= Vector3.right * LANE_DISTANCE;
                desiredLane = 1;
            }
            else
            {
                if (pos.x < 0f)
                {
                    targetPosition -= Vector3.right * LANE_DISTANCE;
                    desiredLane = 0;
                }
                else
                {
                    targetPosition += Vector3.right * LANE_DISTANCE;
                    desiredLane = 2;
                }
            }
            hasStruggled = false;
        }

        // Horizontal speed is proportional to the remaining gap, which gives an eased lane change.
        moveVector.x = (targetPosition - transform.position).x * turn_modifier;

        bool isGrounded = IsGrounded();
        anim.SetBool("Grounded", isGrounded);
        if (isGrounded)
        {
            // A small downward velocity keeps the controller pressed onto the ground.
            verticalVelocity = -0.01f;
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Space) || MobileInputSwipe.Instance.SwipeUp)
            {
                // In taxi mode, jump and slide input only sounds the horn and returns, so
                // controller.Move is skipped for that frame.
                if(GameManager.Instance.GetComponent<SlotPickManager>().isTaxi)
                {
                    FindObjectOfType<AudioManager>().Play("Klaxon1");
                    return;
                }
                else
                {
                    anim.SetTrigger("Jump");
                    verticalVelocity = jumpForce;
                    FindObjectOfType<AudioManager>().Play("Jump");
                }
             }
            else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Space) || MobileInputSwipe.Instance.SwipeDown)
            {
                if(GameManager.Instance.GetComponent<SlotPickManager>().isTaxi)
                {
                    FindObjectOfType<AudioManager>().Play("Klaxon1");
                    return;
                }
                else
                {
                    isSliding = true;
                    StartSliding();
                    // StopSliding runs one second later and undoes the collider shrink.
                    Invoke("StopSliding", 1f);
                    FindObjectOfType<AudioManager>().Play("Slide");
                }
            }
        }
        else
        {
            // Velocity falls by 27 per second. Half a second after a jump it is 8.5 - 13.5 = -5.
            verticalVelocity -= (gravity * Time.deltaTime);
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Space) || MobileInputSwipe.Instance.SwipeDown)
            {
                if(GameManager.Instance.GetComponent<SlotPickManager>().isTaxi)
                {
                    FindObjectOfType<AudioManager>().Play("Klaxon1");
                    return;
                }
                else
                {
                    isSliding = true;
                    StartFastSliding();
                    // An airborne slide also drives the player down at the jump speed.
                    verticalVelocity = -jumpForce;
                    Invoke("StopSliding", 1f);
                    FindObjectOfType<AudioManager>().Play("Slide");
                }  
            }
        }
        anim.SetFloat("velocityY", verticalVelocity);

        moveVector.y = verticalVelocity;
        moveVector.z = originalSpeed;

        if (!isRunning)
            moveVector.y = -jumpForce;

        controller.Move(moveVector * Time.deltaTime);

        // Turns the facing toward the horizontal part of the actual velocity.
        Vector3 dir = controller.velocity;
        if (dir != Vector3.zero)
        {
            dir.y = 0;
            transform.forward = Vector3.Lerp(transform.forward, dir, TURN_SPEED);
        }

        speedForScroll = originalSpeed;
    }

    private void MoveLane(bool goingRight)
    {
        desiredLane += (goingRight) ? 1 : -1;
        // A left move from lane 0 stays at 0, and a right move from lane 2 stays at 2.
        desiredLane = Mathf.Clamp(desiredLane, 0, 2);
    }
    
    public bool IsGrounded()
    {
        // The ray starts 0.2 above the bottom of the bounds and is 0.3 long. Ground up to 0.1
        // below the feet counts as grounded.
        Ray groundRay = new Ray(new Vector3(controller.bounds.center.x,(controller.bounds.center.y - controller.bounds.extents.y) + 0.2f, controller.bounds.center.z), Vector3.down);
        Debug.DrawRay(groundRay.origin, groundRay.direction, Color.cyan, 1.0f);
        return (Physics.Raycast(groundRay, 0.3f));
    }

    public void ReadyToRun()
    {
        anim.SetTrigger("Ready");
    }

    public void StartRunning()
    {
        // Lets LateUpdate move the player.
        isRunning = true;
        anim.SetTrigger("StartRun");
    }

    private void StartSliding()
    {
        anim.SetBool("Sliding", true);
        // Height and centre y are divided by 2.2, and StopSliding multiplies them back. A height
        // of 2 becomes about 0.91 and then returns to 2.
        controller.height /= 2.2f;
        controller.center = new Vector3(controller.center.x, controller.center.y / 2.2f, controller.center.z);
    }

    private void StartFastSliding()
    {
        anim.SetBool("FastSliding", true);
        controller.height /= 2.2f;
        controller.center = new Vector3(controller.center.x, controller.center.y / 2.2f, controller.center.z);
    }

    private void StopSliding()
    {
        anim.SetBool("Sliding", false);
        anim.SetBool("FastSliding", false);
        isSliding = false;
        controller.height *= 2.2f;
        controller.center = new Vector3(controller.center.x, controller.center.y * 2.2f, controller.center.z);
    }

    /// <summary>
    /// Does nothing while the machete is active. Otherwise it stops the camera, drops the player to
    /// y -1.83 over 0.2 s, saves scores and, after 0.2 s, starts the chaser end sequence.
    /// </summary>
    private void Crash()
    {
        if(GameManager.Instance.GetComponent<SlotPickManager>().isMachette == false)
        {
        camstart.StopFollow();
        FindObjectOfType<AudioManager>().Play("Struggle");
        GameManager.Instance.IsDead = true;
        transform.DOMove(new Vector3(transform.position.x, -1.83f, transform.position.z), 0.2f).SetEase(Ease.Linear);
        isRunning = false;
        anim.SetTrigger("Death");
        if(currentZekino != null)
            currentZekino.GetComponent<Animator>().SetTrigger("Death");
        Invoke("EndZekino", 0.2f);
        GameManager.Instance.isGameStarted = false;
        GameManager.Instance.SaveCurrentScores();
        }
    }

    /// <summary>
    /// Acts only when a chaser exists and at least one catch was counted. It centres the player and
    /// parents the player to the detached chaser.
    /// </summary>
    void EndZekino() {
        if(currentZekino != null) {
            if(nbStruggles > 0) {
              transform.DOLocalMoveX(0, 0.3f, false);
              currentZekino.GetComponent<Animator>().SetTrigger("Death");
              currentZekino.transform.parent = null;
              findPlayer.transform.parent = currentZekino.transform;
              Invoke("ReturnZekino", 0.5f);
            }  
        }
    }

    /// <summary>
    /// Turns the chaser to y 180 and moves the player under the object named playerRamasse.
    /// MovZekino then runs 0.4 s later.
    /// </summary>
    void ReturnZekino()
    {
        currentZekino.transform.DORotate(new Vector3(0f, 180, 0f), 0.5f, RotateMode.Fast);
        if(nbStruggles > 0) {
            GameObject go = GameObject.Find("playerRamasse");
            findPlayer.transform.parent = go.transform;
            Invoke("MovZekino", 0.4f);

        }   
    }

    void MovZekino()
    {
        GameObject go = GameObject.Find("playerRamasse");
        // Tweens playerRamasse to a fixed local pose over 0.35 s, and WalkZekino follows 0.5 s
        // later.
        go.transform.DOLocalRotate(new Vector3(22, 90, 90), 0.35f, RotateMode.Fast);
        go.transform.DOLocalMove(new Vector3(-0.72f, 1.33f, 0.832f), 0.35f, false);
        Invoke("WalkZekino", 0.5f);
    }

    void WalkZekino()
    {        
        // Over six seconds, moves the chaser's local z toward its current world z minus 5.
        currentZekino.transform.DOLocalMoveZ(currentZekino.transform.position.z - 5f, 6f, false);      
    }

    /// <summary>
    /// Unlike Crash, this runs even while the machete is active.
    /// </summary>
    private void DecorCrash()
    {
        GameManager.Instance.IsDead = true;
        transform.DOMove(new Vector3(transform.position.x, -1.83f, transform.position.z), 0.2f).SetEase(Ease.Linear);
        isRunning = false;
        anim.SetTrigger("Death");
        if(currentZekino != null)
            currentZekino.GetComponent<Animator>().SetTrigger("Death");
        Invoke("EndZekino", 0.2f);
        camstart.StopFollow();
        FindObjectOfType<AudioManager>().Play("Struggle");
        GameManager.Instance.isGameStarted = false;
        GameManager.Instance.SaveCurrentScores();
    }

    /// <summary>
    /// A moving-obstacle death. It starts no chaser sequence; instead the player is thrown to y 5
    /// and 3 units back over 0.3 s.
    /// </summary>
    private void MovCrash()
    {
        if(GameManager.Instance.GetComponent<SlotPickManager>().isMachette == false)
        {
        GameManager.Instance.IsDead = true;
        GameManager.Instance.isGameStarted = false;
        isRunning = false;
        FindObjectOfType<AudioManager>().Play("Struggle");
        camstart.StopFollow();
        anim.SetTrigger("Death");
        transform.DOMove(new Vector3(transform.position.x, 5, transform.position.z - 3f), 0.3f).SetEase(Ease.Linear);
        GameManager.Instance.SaveCurrentScores();
        }
    }

    /// <summary>
    /// A first catch plays the hurt animation and camera effect. In GameScene only, it also spawns
    /// a chaser 0.75 behind the player, parented to it. A second catch calls Crash, and counts
    /// above 2 do neither.
    /// </summary>
    void Struggle()
    {
        if(GameManager.Instance.GetComponent<SlotPickManager>().isMachette == false)
        {
        nbStruggles ++;
        anim.SetInteger("NbStruggles", nbStruggles);
        hasStruggled = true;

        FindObjectOfType<AudioManager>().Play("Struggle");
        if(nbStruggles < 2)
            {     
            anim.SetTrigger("Hurt");
            camstart.StruggleCam();
            Scene scene = SceneManager.GetSceneByName("GameScene");
                if(SceneManager.GetActiveScene() == scene)
                {
                FindObjectOfType<AudioManager>().Play("EnnemyVoice");
                currentZekino = Instantiate(GameManager.Instance.zekinoStruggle, new Vector3(findPlayer.transform.position.x, transform.position.y, transform.position.z - 0.75f), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
                currentZekino.transform.parent = transform;
                currentZekino.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                }
            }
            if(nbStruggles == 2)
                Crash();
        }
    }

    /// <summary>
    /// Same counting as Struggle, but it ignores the machete and plays the enemy voice in any
    /// scene.
    /// </summary>
    void DecorStruggle()
    {
        FindObjectOfType<AudioManager>().Play("EnnemyVoice");
        FindObjectOfType<AudioManager>().Play("Struggle");
        nbStruggles ++;
        anim.SetInteger("NbStruggles", nbStruggles);
        hasStruggled = true;
        if(nbStruggles < 2)
            {     
            anim.SetTrigger("Hurt");
            camstart.StruggleCam();
            Scene scene = SceneManager.GetSceneByName("GameScene");
                
                if(SceneManager.GetActiveScene() == scene)
                {
                currentZekino = Instantiate(GameManager.Instance.zekinoStruggle, new Vector3(findPlayer.transform.position.x, transform.position.y, transform.position.z - 0.75f), Quaternion.Euler(new Vector3(0f, 0f, 0f)));
                currentZekino.transform.parent = transform;
                currentZekino.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                }
            }
            if(nbStruggles == 2)
                Crash(); 
    }

    /// <summary>
    /// Runs 5 seconds after a catch; if no second catch came by then, the count goes back to zero
    /// and the chaser is released and removed. After death both are kept for the end sequence.
    /// </summary>
    public void ResetStruggle()
    {
        if(GameManager.Instance.IsDead == false)
            nbStruggles = 0;
        anim.SetInteger("NbStruggles", nbStruggles);
        if(currentZekino != null)
            {
                if(GameManager.Instance.IsDead == false)
                {
                // The chaser is detached first, so it stays in the world until its delayed destroy
                // two seconds later.
                currentZekino.transform.parent = null;
                Destroy(currentZekino, 2f);
                }
            }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Each catch tag also schedules its own ResetStruggle five seconds later.
        switch (hit.gameObject.tag)
        {
            case "Obstacle":
            Crash();
            break;
            
            case "MovObstacle":
            MovCrash();
            break;

            case "DecorObstacle":
            DecorCrash();
            break;

            case "Struggle":
            Struggle();
            Invoke("ResetStruggle", 5f);
            break;

            case "DecorStruggle":
            DecorStruggle();
            Invoke("ResetStruggle", 5f);
			break;
        }

        // With the machete, the three listed tags are cut down by disabling the hit object's
        // parent, with an explosion 1.5 up and 2 ahead that lasts one second. The two decor tags
        // are not listed, so they still kill or catch the player.
        if(GameManager.Instance.GetComponent<SlotPickManager>().isMachette == true)
		{
            if(hit.gameObject.tag == "Obstacle"|| hit.gameObject.tag == "MovObstacle" || hit.gameObject.tag == "Struggle")
			{
                FindObjectOfType<AudioManager>().Play("DestroyMachette");
                GameManager.Instance.ExploParticle.SetActive(true);
                GameObject go = Instantiate(GameManager.Instance.ExploParticle, new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z + 2f), Quaternion.identity);
                go.transform.parent = transform;
                hit.gameObject.transform.parent.gameObject.SetActive(false);
                Destroy(go, 1f);
            }
		}
    }
}

/*
 * Collectible coin. When the player touches it, it credits the game manager, plays a sound and a
 * particle burst, hides itself, and comes back at its starting local position 6.5 seconds later.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public Vector3 startPos;
    GameObject currentParticle;
   
    void Awake()
    {
        startPos = gameObject.transform.localPosition;
    }
    // Use this for initialization
    void Start ()
    {
        
       
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag =="Player")
        {
            GameManager.Instance.GetCoin();
            Invoke("ReSpawnCoin", 6.5f);
            FindObjectOfType<AudioManager>().Play("Coin");
            // The shared particle template is switched on so that its clone starts active;
            // ReSpawnCoin switches the template off again.
            GameManager.Instance.PieceParticle.SetActive(true);
            currentParticle = Instantiate(GameManager.Instance.PieceParticle, transform.position, Quaternion.identity);
            // The clone is parented beside the coin rather than under it, so hiding the coin does
            // not hide the burst.
            currentParticle.transform.parent = transform.parent;
            Destroy(currentParticle, 1f);
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        startPos = gameObject.transform.localPosition;
    }

    private void OnDisable()
    {
        if (transform.position != startPos)
        {
            gameObject.transform.localPosition = startPos;
        }
    }

    void ReSpawnCoin()
    {
        gameObject.SetActive(true);
        transform.localPosition = startPos;
        GameManager.Instance.PieceParticle.SetActive(false);
    }

}

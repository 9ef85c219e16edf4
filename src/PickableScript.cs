/*
 * Collectible trigger. When the player touches it, it plays a sound, spawns a particle copy for
 * 1.5 seconds and, for an Alloco-tagged object or the object named Test_MysteryBox, adds one to
 * that PlayerPrefs counter. The object then destroys itself.
 */
using UnityEngine;

public class PickableScript : MonoBehaviour
{
    public PlayerMotor playerMotor;


    void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // This lookup runs before the tag check, on every trigger contact.
        playerMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotor>();
        if (other.tag == "Player")
        { 
            FindObjectOfType<AudioManager>().Play("PickItem");
            // The template is activated so the copy starts active.
            GameManager.Instance.PieceParticle.SetActive(true);
            GameObject go = Instantiate(GameManager.Instance.PieceParticle, transform.position, Quaternion.identity);
            // The copy is parented to the player's parent, so it moves with that object.
            go.transform.parent = playerMotor.transform.parent;
            Destroy(go, 1.5f);
            if(this.gameObject.tag == "Alloco")
            {
                int newval = PlayerPrefs.GetInt("Alloco");
                newval++;
                Debug.Log("Nb d'Alloco : "+newval);
                PlayerPrefs.SetInt("Alloco", newval);
            }
            // This check is separate from the Alloco check, so an object can add to both counters.
            if(this.gameObject.name == "Test_MysteryBox")
            {
                int newval = PlayerPrefs.GetInt("MysteryBox");
                newval++;
                Debug.Log("Nb Mystery Box : "+newval);
                PlayerPrefs.SetInt("MysteryBox", newval);
            }
            Destroy(this.gameObject);
        }
           
    }
}

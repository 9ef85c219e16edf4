/*
 * Acts as a pickup: when the player enters its trigger, it calls StartAimant on the game manager's
 * SlotPickManager, plays the PickItem sound and spawns a particle copy that lasts one second. The
 * copy goes under the player's parent, and the pickup then destroys itself.
 */
using UnityEngine;

public class AimantScript : MonoBehaviour
{
    public SlotPickManager slotPickMan;

    public PlayerMotor playerMotor; 

    private void OnTriggerEnter(Collider other)
    {
        // Both lookups run on every trigger entry, before the tag check.
        playerMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotor>();
        slotPickMan = GameManager.Instance.GetComponent<SlotPickManager>();

        if (other.tag == "Player")
        {
            slotPickMan.StartAimant();
            FindObjectOfType<AudioManager>().Play("PickItem");
            GameManager.Instance.PieceParticle.SetActive(true);

            GameObject particlePieceClone = Instantiate(GameManager.Instance.PieceParticle, transform.position, Quaternion.identity);
            particlePieceClone.transform.parent = playerMotor.transform.parent;
            Destroy(particlePieceClone, 1f);

            Destroy(gameObject);
        }
    }
    
}

/*
 * When the player enters this pickup's trigger, it starts the long-jump bonus through the
 * GameManager's SlotPickManager, plays the pickup sound, spawns a one-second particle burst at its
 * position and removes itself.
 */
using UnityEngine;

public class LongJumpScript : MonoBehaviour
{
    public SlotPickManager slotPickMan;

    private void OnTriggerEnter(Collider other)
    {
        slotPickMan = GameManager.Instance.GetComponent<SlotPickManager>();

        if (other.tag == "Player")
        {
            slotPickMan.StartLongJump();
            FindObjectOfType<AudioManager>().Play("PickItem");
            // Activating the template first makes the clone start active.
            GameManager.Instance.PieceParticle.SetActive(true);
            GameObject thisParticul = Instantiate(GameManager.Instance.PieceParticle, this.transform.position, Quaternion.identity);
            thisParticul.transform.parent = slotPickMan.transform.parent;
            Destroy(thisParticul, 1f);
            Destroy(this.gameObject);
        }
    }
}

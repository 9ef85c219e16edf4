/*
 * Follows the same pickup flow as the long-jump item, but only while GameManager reports the
 * player alive: it starts the machete bonus, plays the sound, spawns a one-second particle burst
 * and destroys the pickup.
 */
using UnityEngine;

public class MachetteScript : MonoBehaviour
{
    public SlotPickManager slotPickMan;
    public PlayerMotor playerMotor;

    void OnTriggerEnter(Collider other)
    {
        // Runs on every trigger entry, whatever the collider, and needs an object tagged Player in
        // the scene.
        playerMotor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMotor>();
        slotPickMan = GameManager.Instance.GetComponent<SlotPickManager>();
        if (other.tag == "Player" && GameManager.Instance.IsDead == false)
        {
            FindObjectOfType<AudioManager>().Play("PickItem");
            slotPickMan.StartMachette();
            GameManager.Instance.PieceParticle.SetActive(true);
            GameObject thisParticul = Instantiate(GameManager.Instance.PieceParticle, this.transform.position, Quaternion.identity);
            thisParticul.transform.parent = slotPickMan.transform.parent;
            Destroy(thisParticul, 1f);
            Destroy(this.gameObject);
        }

    }
}

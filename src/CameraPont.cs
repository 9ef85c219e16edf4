/*
 * A trigger volume that lowers the camera through MovePontDown while the player is inside and
 * restores it with MovePontUp when the player leaves.
 */
using UnityEngine;

public class CameraPont : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameManager.Instance.camstart.MovePontDown();
        }
    }


    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.Instance.camstart.MovePontUp();
        }
    }

}

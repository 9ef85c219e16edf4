using UnityEngine;

public class ApplicationSet : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
        // Set in Awake so the cap applies before the first frame.
        Application.targetFrameRate = 60;
    }
}

using UnityEngine;

/// <summary>
/// Every array entry must be assigned, because Start deactivates all of them, not just the floor
/// particle at index 0.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public GameObject[] Particles = new GameObject[2]; // 0 = Particule floor 

    // Start is called before the first frame update
    void Start()
    {
        //Initialise que le systeme de particule des pieds est desactivé
        for (int i = 0, length = Particles.Length; i < length; i++)
        {
            Particles[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

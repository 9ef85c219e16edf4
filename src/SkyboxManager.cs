/*
 * Picks one of two skyboxes at random on Awake and activates the reflection probe object that goes
 * with it.
 */
using UnityEngine;

public class SkyboxManager : MonoBehaviour {

    public Material sky01, sky02;
    public GameObject refProb01, refProb02;
    void Awake(){
        // With integer arguments the upper bound is exclusive, so rand is either 0 or 1.
        int rand = Random.Range(0,2);
        Material currentMaterial = sky01;
        refProb01.SetActive(true);
        if (rand == 0)
        {
            currentMaterial = sky01;
            refProb01.SetActive(true);
            refProb02.SetActive(false);
        }
        if (rand == 1)
        {
            currentMaterial = sky02;
            refProb01.SetActive(false);
            refProb02.SetActive(true);
        }
        RenderSettings.skybox = currentMaterial;   
    }
	// Update is called once per frame
	void Update ()
    {

    }
}

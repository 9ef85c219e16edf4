/*
 * Plays one of three dance animations on the Player-tagged object found at Start by setting the
 * animator's DanseNum integer. It sets DanseNum back to 0 a tenth of a second later, so the value
 * works like a one-shot trigger.
 */
using UnityEngine;

public class DanseManager : MonoBehaviour {

    public Animator animPlayer;

	// Use this for initialization
	void Start () {
        GameObject target = GameObject.FindGameObjectWithTag("Player");
        animPlayer = target.GetComponent<Animator>();
    }

    public void Danse1()
    {
        animPlayer.SetInteger("DanseNum", 1);
        Invoke("StopDanse", 0.1f);

    }

    public void Danse2()
    {
        animPlayer.SetInteger("DanseNum", 2);
        Invoke("StopDanse", 0.1f);
    }

    public void Danse3()
    {
        animPlayer.SetInteger("DanseNum", 3);
        Invoke("StopDanse", 0.1f);
    }

    private void StopDanse()
    {
        animPlayer.SetInteger("DanseNum", 0);
    }
	
}

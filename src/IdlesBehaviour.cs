/*
 * On entering an animator state, reads the saved ActualPerso name, sets NumeroPerso to 4 or 5 for
 * the two known names and picks a random RandomizeIdle value.
 */
using UnityEngine;

public class IdlesBehaviour : StateMachineBehaviour {

	public int RandomizeIdle;
	public string getPerso;
	private int numPerso;

	// Use this for initialization
	void Start () {

	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		getPerso = PlayerPrefs.GetString ("ActualPerso");

		// Any other name leaves numPerso at its previous value, which starts at 0.
		if (getPerso == "Oroboy") {
		
			numPerso = 4;
		}

		if (getPerso == "Beynal") {
		
			numPerso = 5;
		}

	animator.SetInteger("NumeroPerso", numPerso);
	        // Integer Random.Range excludes 4, so the idle index is 0 to 3.
	        RandomizeIdle =  Random.Range(0,4);
	        animator.SetInteger("RandomizeIdle", RandomizeIdle);
	      

		}
    }

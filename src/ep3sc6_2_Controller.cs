/*
 * Handles touchObj codes for this scene. Code 0 hands out a book page once, guarded by dibalist.
 * Code 1 pulses the gilot animation and shows a dialogue chosen by progress, handing out a second
 * page once under find_4 via gilotinlist. eventInvoked handles only "hairCowle".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ep3sc6_2_Controller : ep3VisitedScene
{
	public AudioSource pageGet;
	public Dialogues gilotDial;
	public Animator gilotAnim;

	// Use this for initialization
	void Start ()
	{
		base.chekVisit ();
	}

	public void OnEnable ()
	{
		base.OnEnable ();
	}

	private void OnDisable ()
	{
		base.OnDisable ();
	}

	public void touchObj(int code){

		if (code == 0 && !MYGameManager.instance.chekStateForKey("dibalist")) {
			MYGameManager.instance.setStateForKey ("dibalist", true);
			getListOfBook ();
			pageGet.Play ();
		}
		if (code == 1) {
			// The "anim" bool is raised here and cleared by offGilot 0.3 s later, so each tap
			// plays the animation as a short pulse while the dialogue opens.
			gilotAnim.SetBool ("anim", true);
			StartCoroutine (offGilot ());

            // find_4 is tested first, then find_card, then find_2. Under find_4 the page comes
            // once, and "2" repeats after that.
            if (MYGameManager.instance.chekStateForKey("find_4"))
            {
                if (!MYGameManager.instance.chekStateForKey("gilotinlist"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(gilotDial, "3");
                    MYGameManager.instance.setStateForKey("gilotinlist", true);
                    getListOfBook();
                    pageGet.Play();
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(gilotDial, "2");
                }
            }
            else if(MYGameManager.instance.chekStateForKey("find_card"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(gilotDial, "2");
            }
            else if (MYGameManager.instance.chekStateForKey("find_2"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(gilotDial, "1");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(gilotDial, "0");
            }
		}
	}


	IEnumerator offGilot(){
		yield return new WaitForSeconds (0.3f);
		gilotAnim.SetBool ("anim", false);
	}

	public override void eventInvoked(string eventName)
	{
		if(eventName == "hairCowle"){
			// Works only after receptGet and before hairCowleGet. The flag is set only on a
			// successful pick-up; anything else shows the mix error.
			if (!MYGameManager.instance.chekStateForKey ("hairCowleGet") && MYGameManager.instance.chekStateForKey ("receptGet")) {
				MYGameManager.instance.replicas.activateReplicaNumber (1);
				if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3hairCowle")) {
					MYGameManager.instance.setStateForKey ("hairCowleGet", true);
				}
			} else {
				MYGameManager.instance.textManager.ShowErrorMixMessage();
			}
		}
	}
}

/*
 * Handles a bat and a sleeping vampire. touchObj code 0 gives guano, and code 1 shows vampire
 * dialogue by progress, setting needMeirror when vamp_wax and the completed book are present. The
 * "mirror_vamp" event starts a chain of dialogue-complete handlers and coroutines: the wake-up
 * animation, a dialogue, then either a fight followed by the vampire running, or a photo flash,
 * chosen by choiseIsHard. Both paths end by loading ep3sc1, and each coroutine holds screenIsFree
 * false while its animation plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ep3sc9_Controller : ep3VisitedScene
{
	/// <summary>
	/// Read by afterChoise and set by the "hard" and "photo" events. It is false unless a "hard"
	/// event arrived, so with no choice event the photo path runs; being a field, it starts false
	/// each time the component is created.
	/// </summary>
	private bool choiseIsHard;
	public Dialogues bat;
	public Dialogues vampDial;
	public Dialogues vampDialWake;
	public GameObject dowHead;
	public GameObject sleepVAmp;
	public GameObject wakeUp;
	public GameObject coulFlash;
	public GameObject coul;
	public Animator vampAnim;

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

	public override void eventInvoked(string eventName)
	{
		if(eventName == "hairCowle"){
			if (!MYGameManager.instance.chekStateForKey ("hairCowleGet") && MYGameManager.instance.chekStateForKey ("receptGet")) {
				MYGameManager.instance.replicas.activateReplicaNumber (1);
				if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3hairCowle")) {
					MYGameManager.instance.setStateForKey ("hairCowleGet", true);
				}
			} else {
				MYGameManager.instance.textManager.ShowErrorMixMessage();
			}
		}

		if (eventName == "mirror_vamp") {
			// wakeUped is set immediately, so the wake-up chain starts only once even if the event
			// repeats before the dialogue ends.
			if (!MYGameManager.instance.chekStateForKey ("wakeUped")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(vampDial,"4");
				MYGameManager.instance.textManager.DialogShowComplete.AddListener(wakeUpVamp);
				MYGameManager.instance.setStateForKey ("wakeUped", true);
			}
		}

		UnityEngine.Debug.Log (eventName);
		// Both events also write the persistent "hard" flag, but only the field decides the path
		// in afterChoise.
		if (eventName == "hard") {
			choiseIsHard = true;
			MYGameManager.instance.setStateForKey ("hard",true);
		}
		if (eventName == "photo") {
			choiseIsHard = false;
			MYGameManager.instance.setStateForKey ("hard",false);
		}
	}

	void wakeUpVamp(){
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(wakeUpVamp);
		StartCoroutine (wakeAnim ());
	}

	/// <summary>
	/// Swaps the sleeping object for the awake one and hides dowHead, waits 0.7 s, then shows
	/// dialogue "0", whose end triggers afterChoise.
	/// </summary>
	IEnumerator wakeAnim(){
		MYGameManager.instance.screenIsFree = false;
		sleepVAmp.SetActive (false);
		wakeUp.SetActive (true);
		dowHead.SetActive (false);

		yield return new WaitForSeconds (0.7f);
		MYGameManager.instance.screenIsFree = true;
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(vampDialWake,"0");
		MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterChoise);

	}

	void afterChoise(){
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterChoise);
		if (choiseIsHard) {
			StartCoroutine (battleFight ());
		} else {
			StartCoroutine (photoAnim ());
		}
	}

	/// <summary>
	/// Animator state 1 plays for 2.1 s across two waits before dialogue "2". afterFught then sets
	/// state 2, and vamprun waits 1.5 s before dialogue "3".
	/// </summary>
	IEnumerator battleFight(){
		MYGameManager.instance.screenIsFree = false;
		vampAnim.SetInteger ("state", 1);
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (2f);
		MYGameManager.instance.screenIsFree = true;
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(vampDialWake,"2");
		MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterFught);


	}

	void afterFught(){
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterFught);
		vampAnim.SetInteger ("state", 2);
		StartCoroutine (vamprun());
	}

	IEnumerator vamprun(){
		MYGameManager.instance.screenIsFree = false;

		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (1.4f);
		MYGameManager.instance.screenIsFree = true;
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(vampDialWake,"3");
		MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterRun);


	}

	/// <summary>
	/// Both paths end here, since vamprun and photoAnim each attach afterRun to their last
	/// dialogue.
	/// </summary>
	void afterRun(){
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterRun);
		MYGameManager.instance.loadLevelName ("ep3sc1");
	}

	/// <summary>
	/// Shows coulFlash in place of coul for 1.3 s, then restores both before dialogue "1".
	/// </summary>
	IEnumerator photoAnim(){
		coulFlash.SetActive (true);
		coul.SetActive (false);
		MYGameManager.instance.screenIsFree = false;
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (1.2f);
		MYGameManager.instance.screenIsFree = true;
		coulFlash.SetActive (false);
		coul.SetActive (true);
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(vampDialWake,"1");
		MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterRun);

	}
	public void touchObj(int code){
		if (code == 0) {
			// guano_geted is set only when the pick-up succeeds. Dialogue "0" shows on every
			// attempt until then, and "2" shows after a successful pick-up.
			if (!MYGameManager.instance.chekStateForKey ("guano_geted")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (bat, "0");
				if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3guano")) {
					MYGameManager.instance.setStateForKey ("guano_geted", true);
				}
			} else {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (bat, "2");
			}
		}
		if (code == 1) {
			// This branch needs vamp_wax and the completed book and stops applying once wakeUped
			// is set; taps then fall through to the find_4 and find_2 dialogues.
			if (MYGameManager.instance.chekStateForKey ("vamp_wax") && MYGameManager.instance.chekStateForKey ("e3invBook_completed") && !MYGameManager.instance.chekStateForKey("wakeUped")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (vampDial, "3");
				MYGameManager.instance.setStateForKey ("needMeirror",true);
			}else if (MYGameManager.instance.chekStateForKey ("find_4")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (vampDial, "2");
			} else if (MYGameManager.instance.chekStateForKey("find_2")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (vampDial, "1");
			} else {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (vampDial, "0");
			}
		}
	}
}

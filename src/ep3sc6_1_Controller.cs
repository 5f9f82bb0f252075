/*
 * Handles two tappable objects passed to touchObj as codes. Code 0 hands out a book page once,
 * guarded by inq_list. Code 1 opens the maiden animator and shows a dialogue chosen by progress
 * flags, handing out a second page once under find_4. afterPrepare closes the animator when the
 * next dialogue completes, and eventInvoked handles only "hairCowle".
 */
using UnityEngine;
using UnityEngine.Events;

public class ep3sc6_1_Controller : ep3VisitedScene
{
	public AudioSource pageGet;
	public Dialogues ironMadenDial;
	public Animator maiden;

    /// <summary>
    /// The listener is attached before touchObj shows its dialogue, so afterPrepare runs when that
    /// dialogue is dismissed and resets "open" to false.
    /// </summary>
    public void maidenTAp() {
        maiden.SetBool("open", true);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrepare);
        
    }

	// Use this for initialization
	void Start ()
	{
		base.chekVisit ();
	}

	public void touchObj(int code){
		// inq_list is set together with the page, so later code-0 taps do nothing.
		if (code == 0 && !MYGameManager.instance.chekStateForKey("inq_list")) {
			MYGameManager.instance.setStateForKey ("inq_list", true);
			getListOfBook ();
			pageGet.Play ();
		}
        if (code == 1) {
            maidenTAp();
        }
        if (code == 1) {
            // Flags are tested from latest progress to earliest. Under find_4, the page and
            // dialogue "2" come once, tracked by maidList, and "3" repeats after that.
            if (MYGameManager.instance.chekStateForKey("find_4")) {
                if (!MYGameManager.instance.chekStateForKey("maidList")) {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(ironMadenDial, "2");
                    MYGameManager.instance.setStateForKey("maidList", true);
                    getListOfBook();
                    pageGet.Play();
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(ironMadenDial, "3");
                }
            }
            else if (MYGameManager.instance.chekStateForKey("find_card"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(ironMadenDial, "3");
            }
            else if (MYGameManager.instance.chekStateForKey("find_2"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(ironMadenDial, "1");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(ironMadenDial, "0");
            }
        }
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
			// Works only after receptGet and while hairCowleGet is unset. The flag is set only if
			// the silent pick-up succeeds, so a failed pick-up can be retried; any other case
			// shows the mix error.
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

	void afterPrepare(){
		MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPrepare);
		maiden.SetBool ("open", false);
	}

}

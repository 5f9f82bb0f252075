/*
 * Handles the pistol. touchPistol shows a dialogue by progress and, once receptGet or door3Lock is
 * set, gives e3pistol and hides the pistol item on success. eventInvoked handles only "hairCowle".
 */
using UnityEngine;

public class ep3sc8_Controller : ep3VisitedScene
{
	public Dialogues pistDial;
	public InteractionItem pistol;
	// Use this for initialization
	void Start ()
	{
		base.chekVisit ();
	}

	public void touchPistol(){
		// No flag records the pick-up, so the hidden item is what stops repeats. After a failed
		// pick-up the next tap shows "2" and tries again.
		if (MYGameManager.instance.chekStateForKey ("receptGet") || MYGameManager.instance.chekStateForKey("door3Lock")) {					

			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (pistDial, "2");
			if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3pistol")) {
				pistol.ChangeActiveState (false);
			}
		} else if (MYGameManager.instance.chekStateForKey ("find_2")) {		
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (pistDial, "1");
		} else {
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee (pistDial, "0");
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

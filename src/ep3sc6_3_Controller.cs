/*
 * Handles three pickups through touchObj codes. Code 0 activates palach before safe_visit is set
 * and gives the key once after it. Codes 1 and 2 give the shackle and the horseshoe, hiding each
 * item when its pick-up succeeds. eventInvoked handles only "hairCowle".
 */
using UnityEngine;

public class ep3sc6_3_Controller : ep3VisitedScene
{
	public AudioSource keyGetAU;
	public InteractionItemBase palach;
	public Dialogues keyDial;
	public InteractionItemBase key;
	public InteractionItemBase shakle;
	public InteractionItemBase horseshoe;
	public Dialogues horseshoeDial;
	// Use this for initialization
	void Start ()
	{
		base.chekVisit ();
	}
	public void touchObj(int code){

		if (code == 0) {
			if (!MYGameManager.instance.chekStateForKey ("safe_visit")) {
				palach.Activate ();
			} else {
				if (!MYGameManager.instance.chekStateForKey ("keyGeted")) {
					// Sound and dialogue play before the pick-up. keyGeted is set and the key
					// hidden only when the pick-up succeeds, so a failure repeats the whole
					// sequence on the next tap.
					keyGetAU.Play ();
					MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(keyDial,"2");
					if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3key")) {
						MYGameManager.instance.setStateForKey ("keyGeted", true);
						key.ChangeActiveState (false);
					}
				}
			}
		}
		if(code == 1){
			// No state flag is kept here: hiding the item on success is what stops repeats, and a
			// failed pick-up leaves it tappable.
			if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3shackle")) {
				shakle.ChangeActiveState (false);
			}
		}
		if(code == 2){
			// Dialogue "3" shows on every tap, before the pick-up result is known.
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(horseshoeDial,"3");
			if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3horseshoe")) {
				horseshoe.ChangeActiveState (false);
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

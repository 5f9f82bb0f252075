/*
 * Handles a cup, a tomb and a character object. touchObj code 0 gives e3charPoison and hides the
 * cup. Code 1 runs interactTomb, which hands out the recipe flags once needReceipt is set and
 * otherwise picks a dialogue from progress flags. eventInvoked handles "hairCowle", swaps coul for
 * coul_shy on "shy" and picks up e3photoList on "photo".
 */
using UnityEngine;

public class ep3sc7_Controller : ep3VisitedScene
{
	public InteractionItemBase cup;
    public Dialogues tomb;
	public GameObject coul;
	public GameObject coul_shy;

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
		if (eventName == "shy") {
			coul.SetActive (false);
			coul_shy.SetActive (true);
		}
		if(eventName == "photo"){
			if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3photoList")) {
			}
		}
	}

	public void touchObj(int code){
		if (code == 0) {
			if (MYGameManager.instance.inventory.pickInventoryItemSilence ("e3charPoison")) {
				cup.ChangeActiveState (false);
			}
		}
		if(code == 1){
			interactTomb ();
		}
	}

	private void interactTomb(){
		// The recipe branch applies only while needReceipt is set and the potion isn't ready. The
		// first visit sets receptGet and needPoiton and shows "3"; later visits show "5".
		if (MYGameManager.instance.chekStateForKey ("needReceipt") && !MYGameManager.instance.chekStateForKey("poitonReady")) {
			if (!MYGameManager.instance.chekStateForKey ("receptGet")) {
				MYGameManager.instance.setStateForKey ("receptGet", true);
				MYGameManager.instance.setStateForKey ("needPoiton", true);
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb,"3");
			} else {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb,"5");
			}
		} else{
           
			// e3invBook_completed is tested before find_2, so once the book is complete "6" shows
			// whatever the earlier flags. Dialogue "1" needs find_2 without find_card, and every
			// other case falls to "0".
			if (MYGameManager.instance.chekStateForKey ("find_4") &&  !MYGameManager.instance.chekStateForKey("e3invBook_completed")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb, "2");
			} else if (MYGameManager.instance.chekStateForKey("e3invBook_completed")) {
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb, "6");
			
			} else if (MYGameManager.instance.chekStateForKey("find_2") && !MYGameManager.instance.chekStateForKey("find_card")){
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb, "1");
			} else{
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tomb,"0");
			}
	}
}
}

/*
 * Runs a scene with a tap, a card-locked door and three exits. The tapWater dialogue branch
 * depends on "safe1". The "card" event uses up "e3card" and swaps the closed door for the open
 * one. "mixWater" turns "e3charEmpty" into "e3charFull", which ep3sc1's "water" event empties
 * again. observeDOOR sets "podvalChek", and ActivateDoor sends door numbers 0, 1 and 2 to three
 * levels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ep3sc2_Controller : sceneControl {
    public Dialogues water;
    public Dialogues doorDescrpt;
    public InteractionItemBase doorclosed;
    public InteractionItemBase doorOpen;
    public AudioSource closed;
    public AudioSource aplyCard;
    public AudioSource waterSound;
    public AudioSource doorSound;
    



	// Use this for initialization
	void Start () {
		
	}

    public void tapWater() {
        // Branch "1" plays once "safe1" is set, otherwise "0".
        if (MYGameManager.instance.chekStateForKey("safe1"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "1");
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "0");
        }
    }
    
	
	
	
	
	public void OnEnable()
	{
		base.OnEnable();
	}

	void OnDisable()
	{
		base.OnDisable();
	}

    public override void eventInvoked(string eventName)
    {
        // Logs each incoming event name before any check.
        Debug.Log(eventName);
        if (eventName == "hairCowle")
        {
            // Same gate as in ep3sc1 and ep3sc10: the replica and item come only once, after
            // "receptGet".
            if ((!MYGameManager.instance.chekStateForKey("hairCowleGet")) && (MYGameManager.instance.chekStateForKey("receptGet")))
            {
                MYGameManager.instance.replicas.activateReplicaNumber(1);
                if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3hairCowle", false))
                {
                    MYGameManager.instance.setStateForKey("hairCowleGet", true);
                }
            }
            else
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
        }

        if (eventName == "card")
        {
            aplyCard.Play();
            MYGameManager.instance.inventory.removeItemForName("e3card");
            // Only the scene items change here; no state key is set.
            doorclosed.ChangeActiveState(false);
            doorOpen.ChangeActiveState(true);

        }

        if (eventName == "mixWater")
        {
            // Without an empty flask, only branch "4" plays and the inventory stays the same.
            if (MYGameManager.instance.inventory.itemsContains("e3charEmpty"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "3");
                MYGameManager.instance.inventory.removeItemForName("e3charEmpty");
                MYGameManager.instance.inventory.pickInventoryItemSilence("e3charFull", false);
                waterSound.Play();
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "4");
            }
        }
    }


    public void observeDOOR()
    {
        MYGameManager.instance.setStateForKey("podvalChek", true);
        MYGameManager.instance.textManager.showDialogueWithDialogues(doorDescrpt);
        closed.Play();

    }

    public void falseInteract()
    {
        MYGameManager.instance.textManager.ShowErrorMixMessage();
    }

	public void ActivateDoor(int doorNumber)
	{
        // Numbers outside 0 to 2 do nothing, and only door 0 plays doorSound before loading.
        switch (doorNumber)
        {
            case 0:
                //go dead
                //ep3sc3
                doorSound.Play();
                MYGameManager.instance.loadLevelName("ep3sc3");
                break;
            case 1:
                //go police
                MYGameManager.instance.loadLevelName("ep3sc1");
                break;
            case 2:
                //go vahter
                MYGameManager.instance.loadLevelName("ep3sc5_1");
                break;

            default: break;
        }
	}
}

/*
 * Runs the pump room. Start restores the pump animation, sound and both fuse slots from saved
 * flags. A first-look dialogue and a door animation gate the fuse panel (bigShitl), and the room
 * handles pulling and inserting fuses. Slot 1 uses "fuse1_geted", true while empty, and slot 2
 * uses "fuse2_seted", true while filled. The pump is repaired when slot 1 is filled and slot 2 is
 * set, unless "needSteam" holds. Pulling a fuse from a running pump either breaks it or, with
 * steam needed and both slots empty, sets off an alarm that refills both slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep2sc4_Controller : sceneControl {

    public AudioSource alarmSouns;
    public AudioSource fuseSound;
    public GameObject pompSound;
    public InteractionItem shitDoorIn;
    public simpleAnim shitDoor;
    public Dialogues shitokChek;
    public Dialogues PompChekSmoke;
    public Dialogues PompChekSmoke_1;
    public Dialogues PompChekSmoke_2;
    public Animator pumpAnim;

    public Dialogues dialPompChek;
    public Dialogues dialPompOneFuse;
    public Dialogues dialPompCompleted;
    public Dialogues dialPompRepair;

    public Dialogues dialPompBreake;

    public Dialogues dialPompNeedFuseUse;

    public Dialogues getFuseLast;

    public Dialogues allFixed;
    public Dialogues allFixed2;
    public Dialogues allFixed3;
    public Dialogues allFixed4;

    public Dialogues getFuse;

    public Dialogues allBroken;

    public GameObject globFX;

    public GameObject alarm1;
    public GameObject alarm2;
    public GameObject alarm3;

    public GameObject water;
    public InteractionItem sparks;

    public GameObject fuses;
    public GameObject fuses_1;
    public GameObject fuses_2;
    public GameObject fuse_1;
    public GameObject fuse_2;
    public GameObject bigShitl;
    public GameObject sparks_1;
    public GameObject sparks_2;
    public GameObject bigfuse_1;
    public GameObject bigfuse_2;

    // Use this for initialization
    void Start () {
        // The panic replica plays on every visit until the pump is activated.
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.replicas.activateNextPanicReplica();
        }
        // pompaRepair restores the running animation and sound; the fuse flags then hide slot 1 or
        // show slot 2 to match earlier visits.
        if (MYGameManager.instance.chekStateForKey("pompaRepair"))
        {
            pumpAnim.SetBool("work", true);
            pompSound.SetActive(true);
        }
        if (MYGameManager.instance.chekStateForKey("fuse1_geted"))
        {
            fuses_1.SetActive(false);
            bigfuse_1.SetActive(false);
        }
        if (MYGameManager.instance.chekStateForKey("fuse2_seted"))
        {
            fuses_2.SetActive(true);
            bigfuse_2.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void ActivateDoor(int doorNumber)
    {
        MYGameManager.instance.loadLevelName("ep2sc2");
    }

    public void activatePomp()
    {
        // Once the pump is activated, only one of two closing lines plays, chosen by blodDrinked.
        if (MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            if(!MYGameManager.instance.chekStateForKey("blodDrinked"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(allFixed2);
            } else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(allFixed3);
            }
            
            return;
        }
        if (MYGameManager.instance.chekMissionState(0))
        {
        } else if (!MYGameManager.instance.chekStateForKey("generatorSee") && MYGameManager.instance.chekMissionState(0, true))
        {
        }
        // Otherwise the inspection dialogue plays and pompaView is recorded.
        MYGameManager.instance.textManager.showDialogueWithDialogues(dialPompChek);
        MYGameManager.instance.setStateForKey("pompaView", true);
    }

    public void ActivateShitok()
    {
        // Same order as the generator scene: the all-fixed line, then the steam-done line, then a
        // first look that opens the panel after PompChekSmoke. Later looks show the panel at once,
        // without the door animation.
        if (MYGameManager.instance.chekStateForKey("pompaActivated") && !MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(allFixed2);
            return;
        }
        if (MYGameManager.instance.chekStateForKey("pompaActivated") && !MYGameManager.instance.chekStateForKey("needSteam"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(allFixed4);
            return;
        }
        if (!MYGameManager.instance.chekStateForKey("shitokView"))
        {
            MYGameManager.instance.setStateForKey("shitokView", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(PompChekSmoke);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
        }
        else
        {
            bigShitl.SetActive(true);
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

    /// <summary>
    /// fuseMix1 refills slot 1 only while it is empty, and fuseMix2 fills slot 2 only while it is
    /// empty; otherwise the mix error is shown. Each successful mix plays the fuse sound, uses up
    /// the inventory fuse and rechecks the pump.
    /// </summary>
    public override void eventInvoked(string eventName)
    {
        if (eventName == "fuseMix" && MYGameManager.instance.chekStateForKey("genRepair"))
        {
        }
        if (eventName == "fuseMix1")
        {
            if (!MYGameManager.instance.chekStateForKey("fuse1_geted"))
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
                return;
            }
            fuseSound.Play();
            // Clearing fuse1_geted marks slot 1 as filled again.
            MYGameManager.instance.setStateForKey("fuse1_geted", false);
            bigfuse_1.SetActive(true);
            fuse_1.SetActive(true);
            MYGameManager.instance.inventory.removeItemForName("fuse");
            chekAllFuses();
        }
        if (eventName == "fuseMix2")
        {
            if (MYGameManager.instance.chekStateForKey("fuse2_seted"))
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
                return;
            }
            fuseSound.Play();
            MYGameManager.instance.setStateForKey("fuse2_seted", true);
            fuse_2.SetActive(true);
            bigfuse_2.SetActive(true);
            MYGameManager.instance.inventory.removeItemForName("fuse");
            chekAllFuses();
        }
    }

    private void afterDial()
    {
        // Removes itself so the door opens only after the first-look dialogue.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        openBigShit();
    }

    IEnumerator openAnim()
    {
        // The door animation gets half a second before the panel shows. The door's interaction
        // item is then turned off, so the door cannot be used again.
        shitDoor.startAnimation();
        yield return new WaitForSeconds(0.5f);
        bigShitl.SetActive(true);
        shitDoorIn.ChangeActiveState(false);
    }

    public void chekAllFuses()
    {
        // While steam is needed, inserting fuses never restarts the pump.
        if(MYGameManager.instance.chekStateForKey("needSteam"))
        {
            return;
        }
        // Both slots must be filled: slot 1 present (fuse1_geted false) and slot 2 set
        // (fuse2_seted true).
        if (!MYGameManager.instance.chekStateForKey("fuse1_geted") &&
            MYGameManager.instance.chekStateForKey("fuse2_seted"))
        {
            pompSound.SetActive(true);
            MYGameManager.instance.setStateForKey("pompaRepair", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialPompRepair);
            sparks.ChangeActiveState(false);
            pumpAnim.SetBool("work", true);

            if (MYGameManager.instance.chekMissionState(8))
            {
            }

            closeBigShit();
        }

    }

    public void closeBigShit()
    {
        bigShitl.SetActive(false);
    }

    public void openBigShit()
    {
        StartCoroutine(openAnim());
       
    }

    /// <summary>
    /// numFuse 0 is slot 1 and 1 is slot 2. Unlike the generator scene, the slot flag always
    /// changes here; getFuseAnimate then decides what the pull does.
    /// </summary>
    public void touchFuseInteract(int numFuse)
    {
        GameObject bigFuseShow = null;
        GameObject sparce = null;
        switch (numFuse)
        {
            case 0:
                if (MYGameManager.instance.chekStateForKey("fuse1_geted"))
                {
                    return;
                }
                fuseSound.Play();
                MYGameManager.instance.setStateForKey("fuse1_geted", true);
                bigFuseShow = bigfuse_1;
                sparce = sparks_1;
                fuse_1.SetActive(false);
                break;
            case 1:
                if (!MYGameManager.instance.chekStateForKey("fuse2_seted"))
                {
                    return;
                }
                fuseSound.Play();
                MYGameManager.instance.setStateForKey("fuse2_seted", false);
                fuse_2.SetActive(false);
                bigFuseShow = bigfuse_2;
                sparce = sparks_2;
                break;
        }
        bigFuseShow.SetActive(false);
        StartCoroutine(getFuseAnimate(sparce));
    }

    private IEnumerator getFuseAnimate(GameObject fuseSparks)
    {
        MYGameManager.instance.screenIsFree = false;
        fuseSparks.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        fuseSparks.SetActive(false);
        MYGameManager.instance.screenIsFree = true;
        // A pump that is not repaired simply yields the fuse. A repaired pump with no steam needed
        // breaks and stops. With steam needed, chekBrok decides between keeping the fuse and the
        // alarm.
        if (MYGameManager.instance.chekStateForKey("pompaRepair"))
        {
            if (MYGameManager.instance.chekStateForKey("needSteam"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(getFuse);
                // For example, pulling slot 1 leaves slot 2 set, so the fuse is kept. Pulling slot
                // 2 afterwards empties both slots, so the alarm is queued and this fuse never
                // enters the inventory.
                if (chekBrok())
                {
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(preError);
                } else
                {
                    MYGameManager.instance.inventory.pickInventoryItemSilence("fuse", false);
                }
                
            } else
            {
                MYGameManager.instance.inventory.pickInventoryItemSilence("fuse", false);
                MYGameManager.instance.setStateForKey("pompaRepair", false);
                sparks.ChangeActiveState(true);
                pumpAnim.SetBool("work", false);
                pompSound.SetActive(false);
                MYGameManager.instance.textManager.showDialogueWithDialogues(dialPompBreake);
            }
        } else
        {
            MYGameManager.instance.inventory.pickInventoryItemSilence("fuse", false);
        }
        
        yield return null;
    }

    private IEnumerator getFuseError()
    {
        // screenIsFree is cleared for the one-second alarm, then the allBroken dialogue plays and
        // queues afterError.
        MYGameManager.instance.screenIsFree = false;
        globFX.SetActive(true);
        alarmSouns.Play();
        yield return new WaitForSeconds(1.0f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(allBroken);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterError);

    }

    private void preError()
    {
        // Runs once after the getFuse dialogue: it closes the panel, then starts the alarm.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(preError);
        closeBigShit();
        StartCoroutine(getFuseError());
    }

    private void afterError()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterError);
        // Takes back the fuse picked up by the earlier pull and resets both slots to filled, in
        // both the visuals and the flags.
        MYGameManager.instance.inventory.removeItemForName("fuse");
        fuse_1.SetActive(true);
        fuse_2.SetActive(true);
        bigfuse_2.SetActive(true);
        bigfuse_1.SetActive(true);
        MYGameManager.instance.setStateForKey("fuse1_geted", false);
        MYGameManager.instance.setStateForKey("fuse2_seted", true);
        globFX.SetActive(false);
    }

    private bool chekBrok()
    {
        // True only when slot 1 is empty and slot 2 is unset, meaning both fuses are out.
        if (MYGameManager.instance.chekStateForKey("fuse1_geted") && 
            !MYGameManager.instance.chekStateForKey("fuse2_seted"))
        {
            return true;
        }
        return false;
    }
}

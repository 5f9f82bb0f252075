/*
 * Drives the close-up of a generator with two fuse slots. Start restores the generator and both
 * fuses from saved flags. The panel (bigShitl) opens through dialogues, and the player can pull
 * fuses out or mix an inventory fuse into a slot. Slot 1 is tracked by "genF1_get", which is true
 * while its fuse is out, and slot 2 by "genF2_set", which is true while a fuse is in; chekAllFuses
 * marks the generator repaired once slot 1 is filled and slot 2 is set. Pulling a fuse while
 * "needSteam" holds leaves those flags alone and runs an alarm that puts the fuse back. Multi-step
 * flows chain through DialogShowComplete listeners that remove themselves when they fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep2sc3_1_Controller : sceneControl
{

    public GameObject fuse_1;
    public GameObject fuse_2;
    public GameObject bigShitl;
    public GameObject sparks_1;
    public GameObject sparks_2;
    public GameObject bigfuse_1;
    public GameObject bigfuse_2;

    public Dialogues generatorSee;
    public Dialogues generatorChek;
    public Dialogues generatorMixFuse;
    public Animator genAnim;

    public Dialogues generatorChekNotFuse;

    public Dialogues generatorChekFixed;
    public Dialogues generatoSee;
    public Dialogues needFix;

    public InteractionItem smoke;

    public Dialogues insert;
    public Dialogues getFuse;

    public Dialogues generatorBreake;
    public Dialogues generatorALLFIXED;

    public Dialogues generatorFixedLiric;

    public AudioSource alarmSouns;
    public GameObject alarm;
    public Dialogues returnErrorFuse;
    /// <summary>
    /// Set by touchFuseInteract to the small and big fuse objects just hidden, so afterError can
    /// show them again once the alarm dialogue ends.
    /// </summary>
    private GameObject miniFuseRet;
    private GameObject fuseRet;

    public GameObject genBrok;
    public GameObject genFix;

    public void closeBigShit()
    {
        bigShitl.SetActive(false);
    }

    public void openBigShit()
    {
        // Once the pump is activated and steam is no longer needed, the panel stays shut and the
        // all-fixed dialogue plays instead.
        if (MYGameManager.instance.chekStateForKey("pompaActivated") && !MYGameManager.instance.chekStateForKey("needSteam"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatorALLFIXED);
            return;
        }
        bigShitl.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // The panic replica plays on every visit until the pump is activated.
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.replicas.activateNextPanicReplica();
        }
        // genRepair picks the fixed or broken model and drives the animator's genTrue flag, so the
        // scene matches the last repair state.
        if (MYGameManager.instance.chekStateForKey("genRepair"))
        {
            genAnim.SetBool("genTrue", true);
            genFix.SetActive(true);
        }
        else
        {
            genBrok.SetActive(true);
        }
        // Slot 1 objects are hidden if its fuse was taken earlier, and slot 2 objects are shown if
        // a fuse was set there earlier.
        if (MYGameManager.instance.chekStateForKey("genF1_get"))
        {
            bigfuse_1.SetActive(false);
            fuse_1.SetActive(false);
        }
        if (MYGameManager.instance.chekStateForKey("genF2_set"))
        {
            bigfuse_2.SetActive(true);
            fuse_2.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateArrow()
    {
        // The arrow leads back to the ep2sc3 scene.
        MYGameManager.instance.loadLevelName("ep2sc3");
    }

    public void ActivateGenerator()
    {
        showMessageAndOpen();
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
        // After fuseUsed is set, "fuseMix" matches no branch and does nothing.
        if (eventName == "fuseMix" && !MYGameManager.instance.chekStateForKey("fuseUsed"))
        {
            openBigShit();
            return;
        }
        if (eventName == "fuseMix1")
        {
            // Slot 1 accepts a fuse only while its own fuse is out; otherwise the mix error is
            // shown and no fuse is used.
            if(!MYGameManager.instance.chekStateForKey("genF1_get"))
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
                return;
            }
            // Clearing genF1_get marks slot 1 as filled again, which chekAllFuses relies on.
            MYGameManager.instance.setStateForKey("genF1_get", false);
            bigfuse_1.SetActive(true);
            fuse_1.SetActive(true);
            MYGameManager.instance.inventory.removeItemForName("fuse");
            MYGameManager.instance.textManager.showDialogueWithDialogues(insert);
            chekAllFuses();
        }
        if (eventName == "fuseMix2")
        {
            // Slot 2 accepts a fuse only while it is empty (genF2_set false).
            if (MYGameManager.instance.chekStateForKey("genF2_set"))
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
                return;
            }
            MYGameManager.instance.setStateForKey("genF2_set", true);
            fuse_2.SetActive(true);
            bigfuse_2.SetActive(true);
            MYGameManager.instance.inventory.removeItemForName("fuse");
            MYGameManager.instance.textManager.showDialogueWithDialogues(insert);
            chekAllFuses();
        }
    }

    public void chekAllFuses()
    {
        // Repair needs both slots filled: slot 1's fuse present and slot 2 set. For example,
        // moving slot 1's fuse into slot 2 leaves genF1_get true, so the generator stays broken
        // until another fuse goes into slot 1.
        if (!MYGameManager.instance.chekStateForKey("genF1_get") &&
            MYGameManager.instance.chekStateForKey("genF2_set"))
        {

            MYGameManager.instance.setStateForKey("genRepair", true);
           
            // Setting fuseUsed stops "fuseMix" from reopening the panel later.
            MYGameManager.instance.setStateForKey("fuseUsed", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatorMixFuse);
            genBrok.SetActive(false);
            genFix.SetActive(true);
            smoke.ChangeActiveState(false);
            genAnim.SetBool("genTrue", true);

            if (MYGameManager.instance.chekMissionState(5, false))
            {
            }

            closeBigShit();
        }

    }

    private void showMessageAndOpen()
    {
        // Checks run in order. With the pump active and blodDrinked unset, the all-fixed line
        // plays. With the pump active and no steam needed, the lyric line plays. On a first look,
        // the panel opens after the intro. Later looks show only the short line.
        if (MYGameManager.instance.chekStateForKey("pompaActivated") && !MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatorALLFIXED);
            return;
        }
        if (MYGameManager.instance.chekStateForKey("pompaActivated") && !MYGameManager.instance.chekStateForKey("needSteam"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatorFixedLiric);
            return;
        }
        if (!MYGameManager.instance.chekStateForKey("generatorSee"))
        {
            MYGameManager.instance.setStateForKey("generatorSee", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatorSee);
            // afterDial removes itself when it runs, so later dialogues do not reopen the panel.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(generatoSee);
        }
    }

    private void afterDial()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        openBigShit();
    }

    public void touchElectroShit()
    {
        // The first touch goes through the intro dialogue. Later touches open the panel directly,
        // still subject to the all-fixed check in openBigShit.
        if (!MYGameManager.instance.chekStateForKey("generatorSee"))
        {
            ActivateGenerator();
        }
        else
        {
            openBigShit();
        }
    }

    /// <summary>
    /// numFuse 0 is slot 1 and 1 is slot 2. Each case returns early when its slot is already empty.
    /// While needSteam holds the flag is left unchanged, so the slot still counts as filled and
    /// afterError shows the fuse again.
    /// </summary>
    public void touchFuseInteract(int numFuse)
    {
        GameObject bigFuseShow = null;
        GameObject sparce = null;
        switch (numFuse)
        {
            case 0:
                if(MYGameManager.instance.chekStateForKey("genF1_get"))
                {
                    return;
                }
                if(!MYGameManager.instance.chekStateForKey("needSteam"))
                {
                    MYGameManager.instance.setStateForKey("genF1_get", true);
                }
                
                bigFuseShow = bigfuse_1;
                sparce = sparks_1;
                fuse_1.SetActive(false);
                miniFuseRet = fuse_1;
                break;
            case 1:
                if (!MYGameManager.instance.chekStateForKey("genF2_set"))
                {
                    return;
                }
                if (!MYGameManager.instance.chekStateForKey("needSteam"))
                {
                    MYGameManager.instance.setStateForKey("genF2_set", false);
                }
                fuse_2.SetActive(false);
                bigFuseShow = bigfuse_2;
                sparce = sparks_2;
                miniFuseRet = fuse_2;
                break;
        }
        fuseRet = bigFuseShow;
        // The big fuse disappears at once, and the sparks play in the coroutine that hands over
        // the fuse.
        bigFuseShow.SetActive(false);
        StartCoroutine(getFuseAnimate(sparce));
    }

    private IEnumerator getFuseError()
    {
        // screenIsFree is cleared for the one-second alarm and restored before the error dialogue.
        MYGameManager.instance.screenIsFree = false;
        alarm.SetActive(true);
        alarmSouns.Play();
        yield return new WaitForSeconds(1.0f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(returnErrorFuse);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterError);

    }

    private void preError()
    {
        // Runs once after the getFuse dialogue in the needSteam case: it closes the panel first,
        // then starts the alarm.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(preError);
        closeBigShit();
        StartCoroutine(getFuseError());
    }

    private void afterError()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterError);
        // Shows the fuse objects saved in touchFuseInteract and turns the alarm off, so the scene
        // matches the unchanged slot flags again.
        miniFuseRet.SetActive(true);
        fuseRet.SetActive(true);
        alarm.SetActive(false);
    }

    private IEnumerator getFuseAnimate(GameObject sparks)
    {
        // After half a second of sparks the getFuse dialogue plays. If steam is needed, the alarm
        // chain is queued. Otherwise the fuse goes to the inventory.
        MYGameManager.instance.screenIsFree = false;
        sparks.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(getFuse);
        sparks.SetActive(false);

        if (MYGameManager.instance.chekStateForKey("needSteam"))
        {
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(preError);
        }
        else
        {
            MYGameManager.instance.inventory.pickInventoryItemSilence("fuse", false);
            // Pulling any fuse from a repaired generator breaks it. For example, with both slots
            // full, taking slot 2's fuse clears genF2_set and lands here, bringing back the smoke
            // and the broken model.
            if (MYGameManager.instance.chekStateForKey("genRepair"))
            {
                MYGameManager.instance.setStateForKey("genRepair", false);
                MYGameManager.instance.textManager.showDialogueWithDialogues(generatorBreake);
                smoke.ChangeActiveState(true);
                genAnim.SetBool("genTrue", false);
                genBrok.SetActive(true);
                genFix.SetActive(false);
            }
        }
        
        yield return null;
    }
}

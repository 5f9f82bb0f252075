/*
 * Drives the pump-control console scene. Opening the console goes through ActivateConsole,
 * showDial and ActivateConsole1, which fill the status rows from generator and fuse state keys and
 * show the screen. startPomp then switches to taping mode, builds infoConsole from the same keys
 * and pages through it with showNwxtstat on each DialogShowComplete. When the list ends,
 * closeConsole hides the screen and picks a follow-up dialogue. Once "pompaAct" is set, it instead
 * runs animateFix, which marks the pump activated. tapingMode decides whether the UI button
 * advances text or closes the console.
 */
using Polyglot;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ep2sc5_1_controller : sceneControl
{
    /// <summary>
    /// Set when startPomp begins a run and cleared by closeConsole; while it is set, further
    /// startPomp calls only advance the current text.
    /// </summary>
    private bool blockTaping;
    public AudioSource butsound;
    public AudioSource panel;
    public Animator FXGradient;
    public Animator alarm1;
    public Animator alarm2;
    public Animator water;
    public Animator waterWater;
    public GameObject MenuDial;
    public Dialogues allFixed;
    public Dialogues console;
    public Dialogues tablo0;
    public Dialogues tablo1;
    public Dialogues tablo1_2;
    public Dialogues tablo2;
    public Dialogues onepomp;
    public Dialogues onepompNotView;
    public Dialogues pomptrue;
    public Dialogues tryEnablePomp;
    public Dialogues PompEnabled_1;
    public Dialogues PompEnabled_1_2;
    public Dialogues PompEnabled_2;
    public Dialogues PompDisabled;
    public Dialogues GeneratorFalse;
    public Dialogues GeneratorTrue;
    public Dialogues EngineFalse;
    public Dialogues EngineTrue;
    public GameObject screen;
    public Text label_1;
    public Text label_2;
    public Button myButton;
    public GameObject tapingInfo;
    public GameObject status;
    public List<Text> titlelist;
    public List<Text> statusList;
    private Color startColor;
    /// <summary>
    /// Colours for failing and healthy rows in statusChek.
    /// </summary>
    private Color errColor = new Color(1f, 0.4117647f, 0.54901963f);
    private Color truColor = new Color(0.34f, 1f, 0.13f);
    /// <summary>
    /// True while infoConsole text is being paged; startPomp sets it, and only ActivateConsole1
    /// clears it, not closeConsole.
    /// </summary>
    private bool tapingMode;
    /// <summary>
    /// Index into infoConsole for showNwxtstat and step counter for startSuperAction; it is reset
    /// to 0 before each sequence.
    /// </summary>
    private int dialCounter;
    private bool menuIsVisible;
    public List<Dialogues> infoConsole;

    // Use this for initialization
    private void Start()
    {
        blockTaping = false;
        // Replaces any list assigned in the Inspector, so infoConsole only ever holds what
        // startPomp adds.
        infoConsole = new List<Dialogues>();
        tapingMode = false;
        menuIsVisible = false;
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.replicas.activateNextPanicReplica();
        }
        myButton.onClick.AddListener(butonClick);
        // Localisation keys are built from the index, so titlelist[0] gets "e2sc5_1_c_0",
        // titlelist[1] gets "e2sc5_1_c_1", and so on.
        for (int i = 0; i < titlelist.Count; i++)
        {
            titlelist[i].text = Localization.Get("e2sc5_1_c_" + i);
        }
    }

    private void statusChek()
    {
        // The score runs from 0 to 2: one point when "genF1_get" is not set and one when
        // "genF2_set" is set. With both keys set the score is 1, so row 2 shows "50%" in the error
        // colour.
        int generatorScore = 0;
        if (!MYGameManager.instance.chekStateForKey("genF1_get"))
        {
            generatorScore++;
        }

        if (MYGameManager.instance.chekStateForKey("genF2_set"))
        {
            generatorScore++;
        }

        switch (generatorScore)
        {
            case 0:
                statusList[2].text = Localization.Get("e2sc5_1_c_error");
                statusList[2].color = errColor;
                break;
            case 1:
                statusList[2].text = "50%";
                statusList[2].color = errColor;
                break;
            default:
                statusList[2].text = "100%";
                statusList[2].color = truColor;
                break;
        }

        // Rows 0 and 1 show "99%" when their fuse is in place, but use the healthy colour only
        // when generatorScore is 2. statusList needs at least four entries.
        if (MYGameManager.instance.chekStateForKey("fuse1_geted"))
        {
            statusList[0].text = Localization.Get("e2sc5_1_c_error");
            statusList[0].color = errColor;
        }
        else
        {
            statusList[0].text = "99%";
            statusList[0].color = generatorScore == 2 ? truColor : errColor;
        }

        if (!MYGameManager.instance.chekStateForKey("fuse2_seted"))
        {
            statusList[1].text = Localization.Get("e2sc5_1_c_error");
            statusList[1].color = errColor;
        }
        else
        {
            statusList[1].text = "99%";
            statusList[1].color = generatorScore == 2 ? truColor : errColor;
        }

        // Row 3 is healthy when "fuseInGenGeted" is not set, the reverse of the fuse rows above.
        if (!MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
        {
            statusList[3].text = "99%";
            statusList[3].color = truColor;
        }
        else
        {
            statusList[3].text = "9%";
            statusList[3].color = errColor;
        }
    }

    public void clickMenuItem(int code)
    {
        switch (code)
        {
            case 0:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    private void menuShow()
    {
        menuIsVisible = true;
        MenuDial.SetActive(true);
    }

    private void menuHide()
    {
        menuIsVisible = false;
        MenuDial.SetActive(false);
    }

    /// <summary>
    /// The same button advances text during a pump run and closes the console otherwise.
    /// </summary>
    private void butonClick()
    {
        if (tapingMode)
        {
            MYGameManager.instance.textManager.textInterfaceManager.nextButtonTaped();
        }
        else
        {
            closeConsole();
        }
    }
    // Update is called once per frame
    private void Update()
    {

    }

    public void ActivateArrow()
    {
        MYGameManager.instance.loadLevelName("ep2sc5");
    }

    public void showText(string text)
    {
        MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, tryEnablePomp);
    }

    public void ActivateTablo()
    {
    }

    public void closeConsole()
    {
        // The screen is hidden and blockTaping cleared even when leaving the status view; only a
        // pump run, with tapingMode set, goes on to a follow-up.
        blockTaping = false;
        screen.SetActive(false);
        if (!tapingMode)
        {
            return;
        }
        // Once "pompaAct" is set, the pump animation runs on the first close only, guarded by
        // "pompaActanim"; later closes show nothing.
        if (MYGameManager.instance.chekStateForKey("pompaAct"))
        {
            if (!MYGameManager.instance.chekStateForKey("pompaActanim"))
            {
                MYGameManager.instance.setStateForKey("pompaActanim", true);
                StartCoroutine(animateFix());
            }
            return;
        }

        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            // Before the pump works: without "genRepair" the generator dialogues are shown, with
            // tablo1_2 added only after "pompaView"; with "genRepair", the pump hint depends on
            // "shitokView".
            if (!MYGameManager.instance.chekStateForKey("genRepair"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(tablo1);
                if (MYGameManager.instance.chekStateForKey("pompaView"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(tablo1_2);
                }

                MYGameManager.instance.textManager.showDialogueWithDialogues(tablo2);
            }
            else if (!MYGameManager.instance.chekStateForKey("shitokView"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(onepompNotView);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(onepomp);
            }
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(pomptrue);
        }
    }

    private void startSuperAction()
    {
        // Each completion advances one step: step 1 shows the generator line, step 2 the engine
        // line, and step 3 unsubscribes and closes. dialCounter must be 0 when the sequence
        // starts.
        dialCounter++;
        switch (dialCounter)
        {
            case 1:
                if (!MYGameManager.instance.chekStateForKey("genRepair"))
                {
                    MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, GeneratorFalse);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, GeneratorTrue);
                }
                break;
            case 2:
                if (MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
                {
                    MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, EngineFalse);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, EngineTrue);
                }
                break;
            case 3:
                MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
                closeConsole();
                break;
        }
    }

    public void ActivateConsole()
    {
        statusChek();
        Debug.Log(" ActivateConsole");
        // Records that the console was opened after the generator repair.
        if (MYGameManager.instance.chekStateForKey("genRepair"))
        {
            MYGameManager.instance.setStateForKey("consoleAfterGenerat", true);
        }
        if (!MYGameManager.instance.chekStateForKey("pompaView"))
        {
            showDial();
            return;
        }
        showDial();
    }

    private void afterError()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterError);
        showDial();
    }

    private void showDial()
    {
        // The first opening ever shows tablo0 and opens the console from afterView once it
        // completes; later openings go straight to ActivateConsole1.
        if (!MYGameManager.instance.chekStateForKey("consoleView"))
        {
            MYGameManager.instance.setStateForKey("consoleView", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(tablo0);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterView);
        }
        else
        {
            ActivateConsole1();
        }
    }

    public void afterView()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterView);
        ActivateConsole1();
    }

    public void nextTaped()
    {
        if (tapingMode)
        {
            MYGameManager.instance.textManager.textInterfaceManager.nextButtonTaped();
        }
    }

    public void ActivateConsole1()
    {
        // Returns the console to status view: taping info hidden, status rows shown and refreshed.
        tapingMode = false;
        tapingInfo.SetActive(false);
        status.SetActive(true);
        statusChek();
        MYGameManager.instance.setStateForKey("needFixGen", true);
        // chekMissionState(6) is checked only when chekMissionState(2) returns false.
        MYGameManager.instance.chekMissionState(1);
        if (!MYGameManager.instance.chekMissionState(2))
        {
            MYGameManager.instance.chekMissionState(6);
        }
        dialCounter = 0;
        screen.SetActive(true);
        panel.Play();
    }

    public void consoleLogShowed()
    {
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    private void OnDisable()
    {
        base.OnDisable();
    }

    public override void eventInvoked(string eventName)
    {
        if (eventName == "sc1_dialScip")
        {
        }
    }

    public void startPomp()
    {
        // A tap during a run advances the text instead of rebuilding infoConsole.
        if (blockTaping)
        {
            MYGameManager.instance.textManager.textInterfaceManager.nextButtonTaped();
            return;
        }
        blockTaping = true;
        butsound.Play();
        tapingInfo.SetActive(true);
        status.SetActive(false);
        tapingMode = true;
        infoConsole.Clear();
        // After the pump is activated, a run is a single PompEnabled_2 line.
        if (MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            infoConsole.Add(PompEnabled_2);
            dialCounter = 0;
            MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, infoConsole[dialCounter]);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(showNwxtstat);
            return;
        }
        int generatorScore = 0;
        if (!MYGameManager.instance.chekStateForKey("genF1_get"))
        {
            generatorScore++;
        }

        if (MYGameManager.instance.chekStateForKey("genF2_set"))
        {
            generatorScore++;
        }
        // The generator and engine lines always come first, and the third line depends on both
        // scores. Example: "genF1_get" unset and "genF2_set" set give generatorScore 2; then
        // "fuse1_geted" unset and "fuse2_seted" set give fuseScore 2, which reaches the default
        // case.
        if (generatorScore < 2)
        {
            infoConsole.Add(GeneratorFalse);
        }
        else
        {
            infoConsole.Add(GeneratorTrue);
        }

        if (!MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
        {
            infoConsole.Add(EngineTrue);
        }
        else
        {
            infoConsole.Add(EngineFalse);
        }

        if (generatorScore < 2)
        {
            infoConsole.Add(tryEnablePomp);
        }
        else
        {
            int fuseScore = 0;
            if (!MYGameManager.instance.chekStateForKey("fuse1_geted"))
            {
                fuseScore++;
            }

            if (MYGameManager.instance.chekStateForKey("fuse2_seted"))
            {
                fuseScore++;
            }
            switch (fuseScore)
            {
                case 0:
                    infoConsole.Add(tryEnablePomp);
                    break;
                case 1:
                    infoConsole.Add(PompEnabled_1);
                    break;
                default:
                    infoConsole.Add(PompEnabled_2);
                    // The first full fix sets "pompaAct" and closes at once, before any line is
                    // shown; because tapingMode is still true, closeConsole then starts
                    // animateFix.
                    if (!MYGameManager.instance.chekStateForKey("pompaAct"))
                    {
                        MYGameManager.instance.setStateForKey("pompaAct", true);
                        closeConsole();
                        return;
                    }
                    break;
            }
        }
        // infoConsole holds three entries on this path, so index 0 is valid.
        dialCounter = 0;
        MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, infoConsole[dialCounter]);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(showNwxtstat);
    }

    private void showNwxtstat()
    {
        // Example: with three entries, the first two completions move dialCounter to 1 and 2 and
        // show the rest. The third makes it 3, equal to Count, so the listener is removed and the
        // console closed.
        dialCounter++;
        if (dialCounter < infoConsole.Count)
        {
            MYGameManager.instance.textManager.showDialogueWithCustomText(label_1, infoConsole[dialCounter]);
            return;
        }
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(showNwxtstat);
        closeConsole();
    }

    private IEnumerator animateFix()
    {
        MYGameManager.instance.screenIsFree = false;
        // "pompaActivated" is set before the 4.2-second wait, so Start here and in ep2sc5 skip the
        // panic replica on later loads.
        MYGameManager.instance.setStateForKey("pompaActivated", true);
        waterWater.enabled = false;
        water.SetBool("fix", true);
        FXGradient.gameObject.SetActive(false);
        alarm1.gameObject.SetActive(false);
        alarm2.gameObject.SetActive(false);
        yield return new WaitForSeconds(4.2f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(allFixed);
    }
}

/*
 * Runs a corridor scene that links to several rooms. ActivateDoor maps a door number to a scene,
 * lets doors 0, 4 and 5 open before "blodDrinked" and gates the rest. It animates doors below 4
 * from pooledDoors, then loads the scene and plays a door sound. ObserveClosedDoor and the
 * "captainUnlock" event handle the locked doors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ep2sc6_1_controller : sceneControl
{
    public AudioSource d1;
    public AudioSource d2;
    public AudioSource lader;
    public AudioSource dclosed;
    public AudioSource FKey;
    public Dialogues DontNeedTrum;
    public Dialogues cassa;
    public Dialogues startDial;
    public Dialogues doorclosed;
    public Dialogues trumunavail;
    public Dialogues keychekFalse;
    public Dialogues keychekTrue;
    public Dialogues coridorKeyFalse;
    public Dialogues CorridorKeyTrue;
    public List<simpleAnim> pooledDoors;
    public Dialogues captainDoorClosed;

    // Use this for initialization
    private void Start()
    {
        // First visit only: the flag is set before the dialogue.
        if (!MYGameManager.instance.chekStateForKey("sc6_1auto"))
        {
            MYGameManager.instance.setStateForKey("sc6_1auto", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(startDial);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void ObserveClosedDoor(int doorNumber)
    {
        dclosed.Play();
        // Before "blodDrinked" every locked door gives the same message; after it, door 2 shows
        // captainDoorClosed and any other number checks for "keystarpom".
        if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(doorclosed);
            return;
        }
        switch (doorNumber)
        {
            case 2:
                MYGameManager.instance.textManager.showDialogueWithDialogues(captainDoorClosed);
                break;
            default:
                {
                    if (MYGameManager.instance.inventory.itemsContains("keystarpom"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(CorridorKeyTrue);
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(coridorKeyFalse);
                    }
                    break;
                }
        }
    }

    public void falseInteract()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(keychekFalse);
    }

    public void ActivateDoor(int doorNumber)
    {
        string lvlName = string.Empty;
        // Marks doors that open before "blodDrinked". Example: door 4 sets "ep2sc6_2" and true,
        // passes the gate, skips the pooledDoors animation because 4 is not below 4, then loads
        // and plays lader.
        bool closeIsOpen = false;
        switch (doorNumber)
        {
            case 0:
                lvlName = "ep2sc7";
                closeIsOpen = true;
                break;
            case 1:
                lvlName = "ep2sc8";
                break;
            case 2:
                lvlName = "ep2sc9";
                break;
            case 3:
                lvlName = "ep2sc10";
                break;
            case 4:
                lvlName = "ep2sc6_2";
                closeIsOpen = true;
                break;
            case 5:
                lvlName = "ep2sc14";
                closeIsOpen = true;
                break;
            case 6:
                // Door 6 returns before the "blodDrinked" gate when "need_trum" is unset or
                // "googleComplete" is set; only between those states does it target "ep2sc2".
                if (!MYGameManager.instance.chekStateForKey("need_trum"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(trumunavail);
                    return;
                }
                if (MYGameManager.instance.chekStateForKey("googleComplete"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(DontNeedTrum);
                    if (!MYGameManager.instance.chekStateForKey("cassaGeted"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(cassa);
                    }
                    return;
                }
                lvlName = "ep2sc2";
                break;
        }

        if (!MYGameManager.instance.chekStateForKey("blodDrinked") && !closeIsOpen)
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(doorclosed);
            return;
        }
        // pooledDoors is indexed by door number, so it needs at least four entries.
        if (doorNumber < 4)
        {
            pooledDoors[doorNumber].startAnimation();
        }
        MYGameManager.instance.loadLevelName(lvlName);

        switch (doorNumber)
        {
            case 0:
                d1.Play();
                break;
            case 1:
                d2.Play();
                break;
            case 2:
                d2.Play();
                break;
            case 3:
                d1.Play();
                break;
            case 4:
                lader.Play();
                break;
            case 5:
                lader.Play();
                break;
            // Door 6 plays no sound.
            case 6:
                break;
        }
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
        if (eventName == "captainUnlock")
        {
            // Sets "captainOpened" and loads "ep2sc9", the scene door 2 leads to.
            MYGameManager.instance.setStateForKey("captainOpened", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(keychekTrue);
            MYGameManager.instance.loadLevelName("ep2sc9");
        }
    }
}

/*
 * Runs a corridor scene reached through door 4 of ep2sc6_1. Start requests up to two one-time
 * dialogues. ActivateDoor loads neighbouring scenes, with doors 2 and 3 open before "blodDrinked".
 * Door 1 stays shut until the "key_special" event sets "specialDoorOpened" and removes "cardkey";
 * ObserveClosedDoor reports key checks for locked doors.
 */
using UnityEngine;

public class ep2sc6_2_controller : sceneControl
{
    public AudioSource openDoor;
    public AudioSource d1;
    public AudioSource d2;
    public AudioSource dclosed;
    public AudioSource FKey;
    public Dialogues startDial;

    public Dialogues doorclosed;
    public Dialogues specialDoorClosed;
    public Dialogues lazarethClosed;
    public Dialogues haveKeyChekDoor;

    public Dialogues haveMixKey;

    public simpleAnim door1;

    public simpleAnim door2;

    public simpleAnim door3;
    public Dialogues keychekFalse;
    public Dialogues keychekTrue;
    public Dialogues coridorKeyFalse;
    public Dialogues CorridorKeyTrue;

    public Dialogues afterGetFlint;
    public Dialogues specialDoorChek;

    public Dialogues specialDoorChek_withoutCard;

    // Use this for initialization
    private void Start()
    {
        // Visits before "blodDrinked" do not set "sc6_2auto", so the intro plays on the first
        // visit after it.
        if (MYGameManager.instance.chekStateForKey("blodDrinked")
            && !MYGameManager.instance.chekStateForKey("sc6_2auto"))
        {
            MYGameManager.instance.setStateForKey("sc6_2auto", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(startDial);
        }
        // Independent of the intro; both dialogues can be requested in the same Start.
        if (MYGameManager.instance.chekStateForKey("flintGetOnBoard")
            && !MYGameManager.instance.chekStateForKey("afterGetFlint"))
        {
            MYGameManager.instance.setStateForKey("afterGetFlint", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(afterGetFlint);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void ObserveClosedDoor(int doorNumber)
    {
        dclosed.Play();
        if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(doorclosed);
            return;
        }
        // Door 0 checks "keystarpom" and door 2 checks "lazarethKey", both using the corridor key
        // dialogues; other numbers only play dclosed.
        switch (doorNumber)
        {
            case 0:
                if (MYGameManager.instance.inventory.itemsContains("keystarpom"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(CorridorKeyTrue);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(coridorKeyFalse);
                }
                break;

            case 2:
                if (MYGameManager.instance.inventory.itemsContains("lazarethKey"))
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

    public void falseInteract()
    {
        FKey.Play();
        MYGameManager.instance.textManager.showDialogueWithDialogues(keychekFalse);
    }

    public void ActivateDoor(int doorNumber)
    {
        // Doors 2 and 3 pass this gate before "blodDrinked"; the others show doorclosed.
        if (!MYGameManager.instance.chekStateForKey("blodDrinked") && doorNumber != 3 && doorNumber != 2)
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(doorclosed);
            return;
        }
        string lvlName = string.Empty;
        switch (doorNumber)
        {
            case 0:
                d1.Play();
                lvlName = "ep2sc11";
                door1.startAnimation();
                break;
            case 1:
                // While the door is shut, "listCheked" chooses between the check dialogue and the
                // plain closed one. The check dialogue adds a note when "cardkey" is missing. In
                // every case the click loads no scene.
                if (!MYGameManager.instance.chekStateForKey("specialDoorOpened")) // not open
                {
                    if (MYGameManager.instance.chekStateForKey("listCheked"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(specialDoorChek);
                        if (!MYGameManager.instance.inventory.itemsContains("cardkey"))
                        {
                            MYGameManager.instance.textManager.showDialogueWithDialogues(specialDoorChek_withoutCard);
                        }
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(specialDoorClosed);
                    }
                    return;
                }
                d2.Play();
                lvlName = "ep2sc13";
                door2.startAnimation();
                break;
            case 2:
                d1.Play();
                lvlName = "ep2sc12";
                door3.startAnimation();
                break;
            case 3:
                lvlName = "ep2sc6_1";
                // Door 3 loads without animation or sound.
                break;
        }
        MYGameManager.instance.loadLevelName(lvlName);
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
        if (eventName == "key_mix")
        {
            MYGameManager.instance.setStateForKey("lazarethOpened", true);
        }
        // Opening the special door consumes the card and sets the flag that ActivateDoor checks
        // for door 1.
        if (eventName == "key_special")
        {
            openDoor.Play();
            MYGameManager.instance.setStateForKey("specialDoorOpened", true);
            MYGameManager.instance.inventory.removeItemForName("cardkey");
        }
    }
}

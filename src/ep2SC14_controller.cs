/*
 * Controls a corridor with a locked door and three exits. Each failed key try on the door arrives
 * through FalseInteract, subscribed in OnEnable, and records "<key>_comDor". Once chekAllDoor
 * finds all three required keys recorded, the method sets "allKeysCheked" and "need_trum" and
 * saves. Until flintGetOnBoard is set, looking at the door and trying keys show fixed dialogues.
 * Exits lead to ep2sc15, ep2sc16 (only once needPaluba is set) and ep2sc6_1.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ep2sc14_controller : sceneControl
{
    public AudioSource keyChek, keyTrue, dorOpen, lader;

    // Start is called before the first frame update
    void Start()
    {
        // Reset on every scene start, so the chekKey1/chekKey2 alternation always begins with
        // chekKey1.
        keyChekSwitch = false;
        if (MYGameManager.instance.chekStateForKey("afterCurse"))
        {
            light.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ObserveClosedDoor()
    {
        if (!MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(doorclossed);
        }
        else
        {
            // Holding a lockpick takes priority over the key-check state.
            if (MYGameManager.instance.inventory.itemsContains("lockpick"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(chekWithLockpick);
            }
            else
            {
                if (!MYGameManager.instance.chekStateForKey("allKeysCheked"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(controlDoorCloset);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(needLockPick);
                }
            }
        }
    }

    public void falseInteract(string key)
    {
    }
    public void falseInteract_1(string key)
    {
        if (!MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey1);
        }
        else
        {
            keyChek.Play();
            if (!MYGameManager.instance.chekStateForKey("allKeysCheked"))
            {
                // The key string comes from FalseInteract. For example, "keystarpom" becomes
                // "keystarpom_comDor", one of the keys chekAllDoor reads.
                string chekDor = key + "_comDor";
                if (!MYGameManager.instance.chekStateForKey(chekDor))
                {
                    MYGameManager.instance.setStateForKey(chekDor, true);
                }
                if (chekAllDoor())
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey_all);
                    MYGameManager.instance.setStateForKey("need_trum", true);
                    MYGameManager.instance.setStateForKey("allKeysCheked", true);
                    MYGameManager.instance.SaveGameData();
                }
                else
                {
                    // Alternates the replies for tries that do not complete the set: the first
                    // shows chekKey1, the second chekKey2, the third chekKey1 again.
                    keyChekSwitch = !keyChekSwitch;
                    if (keyChekSwitch)
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey1);
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey2);
                    }
                }
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey_all);
            }
        }
    }

    /// <summary>
    /// True only when "keykatarina_comDor", "keystarpom_comDor" and "lazarethKey_comDor" are all
    /// set; any other tried key does not count.
    /// </summary>
    public bool chekAllDoor()
    {
        string katarinaD = "keykatarina_comDor";
        string starpomD = "keystarpom_comDor";
        string lazaretD = "lazarethKey_comDor";
        if (!MYGameManager.instance.chekStateForKey(katarinaD))
        {
            return false;
        }
        if (!MYGameManager.instance.chekStateForKey(starpomD))
        {
            return false;
        }
        if (!MYGameManager.instance.chekStateForKey(lazaretD))
        {
            return false;
        }
        return true;
    }

    public void ActivateDoor(int doorNumber)
    {
        string nextScene = string.Empty;
        switch (doorNumber)
        {
            case 0:
                nextScene = "ep2sc15";
                dorOpen.Play();
                break;
            case 1:
                if (!MYGameManager.instance.chekStateForKey("needPaluba"))
                {
                    // Before needPaluba is set, door 1 shows a dialogue chosen by flintGetOnBoard
                    // and returns without a sound or a load.
                    Dialogues content;
                    if (MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
                    {
                        content = noNeedPaluba_flint;
                    }
                    else
                    {
                        content = noNeedPalubaAlone;
                    }
                    MYGameManager.instance.textManager.showDialogueWithDialogues(content);
                    return;
                }
                else
                {
                    nextScene = "ep2sc16";
                }
                lader.Play();
                break;
            case 2:
                nextScene = "ep2sc6_1";
                lader.Play();
                break;
        }
        MYGameManager.instance.loadLevelName(nextScene);
    }

    private bool keyChekSwitch;

    public void OnEnable()
    {
        base.OnEnable();
        door.FalseInteract.AddListener(falseInteract_1);
    }

    void OnDisable()
    {
        base.OnDisable();
        // Unsubscribed here so a disabled controller no longer receives key tries.
        door.FalseInteract.RemoveListener(falseInteract_1);
    }

    public override void eventInvoked(String eventName)
    {
    }
    public GameObject light;
    public Dialogues doorclossed, noNeedPalubaAlone, noNeedPaluba_flint,controlDoorCloset, chekWithLockpick,needLockPick;
    public Dialogues chekKey1, chekKey2, chekKey_all;
    public InteractHardMixDoor door;
}

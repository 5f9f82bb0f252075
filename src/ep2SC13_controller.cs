/*
 * Handles a room with boxes that open once each, a statue that gives "lockpick", and a safe that
 * the "safeMix" event opens once to give "e2money". boxesList holds the box objects first, and the
 * picture each box reveals three places later. A box's opened state is stored under a key built
 * from its object name. Clicking box 1 or 2 enables the statue or the safe interaction on every
 * click, opened or not.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ep2sc13_controller : sceneControl
{
    public AudioSource opensafe, monwy, trapka;
    public List<GameObject> boxesList;
    public Dialogues StatueAfterChek, StatueChek, cassaNotInteres,cassaChek, cassaLockPick,needShlupka;
    public InteractionItem statuse,safe;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        MYGameManager.instance.loadLevelName("ep2sc6_2");
    }

    public void ActivateItem(int boxNumber)
    {
        GameObject boxSprite = boxesList[boxNumber];
        // For a box object named BoxA the key is "BoxA_act", so renaming the object loses its
        // stored opened state.
        string eventKey = boxSprite.name + "_act";
        if (!MYGameManager.instance.chekStateForKey(eventKey))
        {
            trapka.Play();
            MYGameManager.instance.setStateForKey(eventKey, true);
            boxSprite.GetComponent<simpleAnim>().startAnimation();
            MYGameManager.instance.setStateObjectForKey(boxSprite, false);
            // Box N is paired with boxesList[N + 3], so three boxes need a list of six entries.
            GameObject pic = boxesList[boxNumber + 3];
            MYGameManager.instance.setStateObjectForKey(pic, true);
        }
        if (boxNumber == 1)
        {
            statuse.ChangeActiveState(true);
        }
        if (boxNumber == 2)
        {
            safe.ChangeActiveState(true);
        }
    }
    public void activateStatue()
    {
        if (!MYGameManager.instance.chekStateForKey("statueCheked"))
        {
            MYGameManager.instance.setStateForKey("statueCheked", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(StatueChek);
            MYGameManager.instance.inventory.pickInventoryItemSilence("lockpick", false);
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(StatueAfterChek);
        }
    }
    public void activatesafe()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(cassaChek);
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        base.OnDisable();

    }

    public override void eventInvoked(String eventName)
    {
        if (eventName == "money")
        {
            monwy.Play();
        }
        if (eventName == "safeMix")
        {
            // "cassaGeted" makes the safe pay out once. needShlupka follows only if the ep2sc15
            // closing dialogue, recorded under e2sc15autoLasrt, has already been shown.
            if (!MYGameManager.instance.chekStateForKey("cassaGeted"))
            {
                opensafe.Play();
                MYGameManager.instance.setStateForKey("cassaGeted", true);
                MYGameManager.instance.textManager.showDialogueWithDialogues(cassaLockPick);
                MYGameManager.instance.inventory.pickInventoryItemSilence("e2money", false);
                if (MYGameManager.instance.chekStateForKey("e2sc15autoLasrt"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(needShlupka);
                }
            }
        }
    }

}

/*
 * Runs a room whose behaviour depends on the "afterCurse" state key. With that key set, Start
 * shows the sitting hero, turns the lights off and shows the first dialogList entry. Each notebook
 * click then shows the next entry. Once the entries run out, a DialogShowComplete listener shows
 * poraNaMostik, sets "googleComplete" and then loads ep2sc15. Without the key, the notebook, door
 * and list show fixed dialogues or lead to ep2sc6_1.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Polyglot;
using UnityEngine.UI;

public class ep2sc10_controller : MonoBehaviour
{
    public Dialogues Laptop;
    public Dialogues listNotInteres;
    public Dialogues listChek;
    public List<Dialogues> dialogList;
    public Dialogues poraNaMostik;
    /// <summary>
    /// Index of the next dialogList entry to show. Start leaves it at 1 after showing entry 0, and
    /// ActivateNoteBook adds one per click.
    /// </summary>
    int dialogListCounter;


    // Start is called before the first frame update
    void Start()
    {
        if (MYGameManager.instance.chekStateForKey("afterCurse"))
        {
            sitingHero.SetActive(true);
            standHero.SetActive(false);
            lights.SetActive(false);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterShowLaptop);
            dialogListCounter = 0;
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialogList[dialogListCounter]);
            dialogListCounter++;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ActivateDoor(int doorNumber)
    {
        // The door is held only between afterCurse and googleComplete. Before the curse, or after
        // the notebook sequence, it loads ep2sc6_1.
        if (MYGameManager.instance.chekStateForKey("afterCurse")&&!MYGameManager.instance.chekStateForKey("googleComplete"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(listMore);
        }
        else
        {
            MYGameManager.instance.loadLevelName("ep2sc6_1");
        }
    }
    public void ActivateNoteBook()
    {
        if (MYGameManager.instance.chekStateForKey("afterCurse"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialogList[dialogListCounter]);
            dialogListCounter++;
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(Laptop);
        }
    }
    void afterShowLaptop()
    {
        // This runs after every dialogue, so it acts only once the counter has passed the last
        // entry. With three entries that happens when the dialogue at index 2 completes, because
        // the counter has reached 3.
        if (dialogListCounter >= dialogList.Count)
        {
            // Unsubscribed before poraNaMostik is shown, so that dialogue's completion is handled
            // by afterMessage rather than by this method.
            MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterShowLaptop);
            MYGameManager.instance.textManager.showDialogueWithDialogues(poraNaMostik);
            MYGameManager.instance.setStateForKey("googleComplete", true);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMessage);            
        }
    }
    void afterMessage()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterMessage);
        MYGameManager.instance.loadLevelName("ep2sc15");
    }

    // The text manager outlives the room, so leaving it mid-sequence must not leave these behind.
    void OnDestroy()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterShowLaptop);
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterMessage);
    }

    public void ActivateTrumList()
    {
        if (MYGameManager.instance.chekStateForKey("afterCurse"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(listNotInteres);
        }
        else
        {
            // Before afterCurse, listChek and the "listCheked" key need "needStarpomList". Without
            // it, the same listNotInteres reply as after the curse is shown.
            if (!MYGameManager.instance.chekStateForKey("needStarpomList"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(listNotInteres);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(listChek);
                MYGameManager.instance.setStateForKey("listCheked", true);
            }
        }
    }

    public GameObject sitingHero;
    public GameObject standHero;
    public GameObject lights;
    public Dialogues listMore;
}

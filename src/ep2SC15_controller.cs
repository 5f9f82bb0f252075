/*
 * Runs a room whose window animator and dialogues depend on "googleComplete". Start shows
 * autoDialog once, and after googleComplete it shows last once under e2sc15autoLasrt. smolletchek
 * picks one reply by a fixed priority. In the curse branch it sets afterCurse and loads ep2sc10,
 * where that key changes the room. The events consume the "fish" or "keycommand" item.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ep2sc15_controller : sceneControl
{
    // Start is called before the first frame update
    void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("googleComplete"))
        {
            animatorWindow.SetBool("day",true);
        }

        // If googleComplete is already set on the first visit, both one-time dialogues are shown
        // in the same Start.
        if (!MYGameManager.instance.chekStateForKey("e2sc15auto"))
        {
            MYGameManager.instance.setStateForKey("e2sc15auto", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(autoDialog);
        }

        if (MYGameManager.instance.chekStateForKey("googleComplete") && !MYGameManager.instance.chekStateForKey("e2sc15autoLasrt"))
        {
            MYGameManager.instance.setStateForKey("e2sc15autoLasrt", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(last);        
        }
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        if (MYGameManager.instance.chekStateForKey("e2sc15autoLasrt"))
        {

        }
        MYGameManager.instance.loadLevelName("ep2sc14");
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        base.OnDisable();
    }

    public void smolletchek()
    {
        // Priority is: carrying fish, then googleComplete, then keycommand, then fuseInGenGeted.
        // The first match decides the reply.
        if (MYGameManager.instance.inventory.itemsContains("fish"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(smolletHungry);
        }
        else
        {
            if (MYGameManager.instance.chekStateForKey("googleComplete"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(lastrepeat);
            }
            else
            {
                if (MYGameManager.instance.inventory.itemsContains("keycommand"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(haveControlKey);
                }
                else
                {
                    // The curse applies only while fuseInGenGeted is unset; completing curseAplied
                    // then runs afterCurse.
                    if (!MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(curseAplied);
                        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterCurse);

                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(needEngine);
                    }
                }
            }
        }
    }

    void afterCurse()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterCurse);
        MYGameManager.instance.setStateForKey("afterCurse", true);
        MYGameManager.instance.loadLevelName("ep2sc10");
    }

    public override void eventInvoked(String eventName)
    {
        if (eventName == "fish")
        {
            MYGameManager.instance.inventory.removeItemForName("fish");
            MYGameManager.instance.textManager.showDialogueWithDialogues(smolletFeed);
            // needPaluba opens door 1 in ep2sc14, and need_trum is also set by the key check
            // there.
            MYGameManager.instance.setStateForKey("needPaluba", true);
            MYGameManager.instance.setStateForKey("needSteam", true);
            MYGameManager.instance.setStateForKey("need_trum", true);
        }
        if (eventName == "keycommandAply"){
            MYGameManager.instance.inventory.removeItemForName("keycommand");
            MYGameManager.instance.textManager.showDialogueWithDialogues(useControlKey);
        }
    }

    public Dialogues autoDialog, smolletHungry,smolletFeed, haveControlKey,useControlKey ,curseAplied,last,lastrepeat,needEngine;
    public Animator animatorWindow;
}

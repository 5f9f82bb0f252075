/*
 * Runs the opening scene of episode two. On the first visit, tracked by scene_animated, the screen
 * is locked while the coffin activates, then the start dialogue plays. Until need_trum is set,
 * inspecting objects shows alternating error messages. Afterwards each object shows its dialogue
 * and sets a flag from obj_1 to obj_4, and a full set raises needStarpomList and plays a summary
 * dialogue. Doors work only after the sc1_dialScip event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep2sc1_Controller : sceneControl
{
    public InteractStateObject coffin;
    public GameObject hero;
    public Dialogues startDial;


    
    /// <summary>
    /// Must be assigned through preActivateDoor before ActivateDoor runs.
    /// </summary>
    simpleAnim animDoor;
    bool startAnimProc;
    /// <summary>
    /// Alternates between errM2 and errM1 on successive error messages, starting with errM2.
    /// </summary>
    bool errKey;
    public Dialogues errM1;
    public Dialogues errM2;
    public Dialogues errM3;
    public Dialogues allChekedDial;
    public List<Dialogues> pooledObjects;
    public List<Dialogues> observeMessage;
    public InteractStateObject sculpt;
    int counter;



    public void interactSculpt()
    {
        if(startAnimProc)
        {
            return;
        }

        if(!MYGameManager.instance.chekStateForKey("need_trum"))
        {
            showErrMessage();
            return;
        }

        sculpt.Interact();
    }

    void Start()
    {
        startAnimProc=false;
        errKey=false;
        counter=0;
        // Once the player has left through a door (scene_out), the hero object is shown on each
        // load, and the next panic replica is activated until pompaActivated is set.
        if(MYGameManager.instance.chekStateForKey("scene_out"))
        {
            hero.SetActive(true);
            if(!MYGameManager.instance.chekStateForKey("pompaActivated"))
            {
                 MYGameManager.instance.replicas.activateNextPanicReplica();
            }
        }
        if(!MYGameManager.instance.chekStateForKey("scene_animated"))
        {
            startAnimProc=true;
            MYGameManager.instance.setStateForKey("scene_animated",true);
            StartCoroutine(startStarting());
        }
    }


    IEnumerator startStarting()
    {
        MYGameManager.instance.screenIsFree=false;
        // The intro waits 1.2 s, activates the coffin, and frees the screen after another 4.2 s,
        // 5.4 s in total.
        yield return new WaitForSeconds(1.2f);
        coffin.Activate();
        yield return new WaitForSeconds(4.2f);
        MYGameManager.instance.screenIsFree=true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(startDial);
        startAnimProc=false;
        yield return null;
    }




    public void preActivateDoor(simpleAnim anim)
    {
        animDoor = anim;
    }

    public void ActivateDoor(int doorNumber)
    {
        if(MYGameManager.instance.chekStateForKey("sc1_dialScip"))
        {
            // The first exit sets scene_out and activates the coffin again; later exits only
            // animate the door and load ep2sc2.
            if(!MYGameManager.instance.chekStateForKey("scene_out"))
            {
                MYGameManager.instance.setStateForKey("scene_out",true);
                coffin.Activate();
            }
            animDoor.startAnimation();
            MYGameManager.instance.loadLevelName("ep2sc2");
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
        if(eventName=="sc1_dialScip")
        {
            MYGameManager.instance.setStateForKey("sc1_dialScip",true);
        }
        if(eventName=="sc1_statueCheked")
        {
            // The statue counts as object 4 and is recorded through this event rather than through
            // objectCheked.
            MYGameManager.instance.setStateForKey("obj_4",true);
            if(chekAllObjects())
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(allChekedDial);
            }
            else
            {
                moreObserve();
            }
        }
    }


    public void objectCheked(int num)
    {
        if(startAnimProc)
        {
            return;
        }

        if(!MYGameManager.instance.chekStateForKey("need_trum"))
        {
            showErrMessage();
            return;
        }

        // num is 1-based: num 2 shows pooledObjects[1] and sets obj_2.
        MYGameManager.instance.textManager.showDialogueWithDialogues(pooledObjects[num-1]);
        MYGameManager.instance.setStateForKey("obj_"+num,true);

        // While needSteam is set, the completion check and the observation hints are skipped.
        if(MYGameManager.instance.chekStateForKey("needSteam"))
        {
            return;
        }

        if(chekAllObjects())
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(allChekedDial);
        }
        else
        {
            moreObserve();
        }

    }

    /// <summary>
    /// Cycles through observeMessage: with three messages, counter goes 0, 1, 2 and then wraps back
    /// to 0.
    /// </summary>
    void moreObserve()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(observeMessage[counter]);
        counter++;
        if(counter>=observeMessage.Count)
        {
            counter =0;
        }
    }


    bool chekAllObjects()
    {
        // Checks obj_1 through obj_4. Each check that finds the full set also sets
        // needStarpomList.
        for (int j = 1; j<5;j++)
        {
            if(!MYGameManager.instance.chekStateForKey("obj_"+j))
            {
                return false;
            }
        }

        MYGameManager.instance.setStateForKey("needStarpomList",true);
        return true;
    }

    void showErrMessage()
    {
        if(errKey)
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(errM1);
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(errM2);
        }

        errKey = !errKey;
    }
}

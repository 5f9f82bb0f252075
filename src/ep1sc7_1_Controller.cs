/*
 * Manages a room whose inner door is locked by a code-lock mini game. A codeLock scene event waits
 * for the current dialogue to finish; showLock then blocks the screen, subscribes to the lock's
 * completed and broken events and activates the lock. Either result sets lockUnlocked, frees the
 * screen, swaps the closed door and red sign for the opened door and green sign, and shows
 * dialogue branch "2" or "3". The second door then loads ep1sc7_2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ep1sc7_1_Controller : sceneControl
{
    public ep1sc7_2_code codeLock;
    public GameObject bookFull;
    public AudioSource codelocksound;

    public Dialogues dial;

    public InteractionItem closedDoor;
    public InteractionItem openedDoor;
    public InteractionItem redsign;
    public InteractionItem greensign;




    /// <summary>
    /// Both lock outcomes set lockUnlocked, so either solving the code or running out the tap
    /// counter opens the way.
    /// </summary>
    string lockUnlocked="lockUnlocked";
    string bookPicked="bookPicked";
    string pickClick="pickClick";
    string callPaper="callPaper";

    

    void Start()
    {
        string scName = "ep1sc7_1";

        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Only the handler for this outcome is unsubscribed here; showLock removes both handlers
    /// before subscribing them again.
    /// </summary>
    void codeUnlocked()
    {
        codeLock.codeWasCompleted.RemoveListener(codeUnlocked);
        MYGameManager.instance.setStateForKey(lockUnlocked,true);
        MYGameManager.instance.screenIsFree=true;
        closedDoor.ChangeActiveState(false);
        openedDoor.ChangeActiveState(true);
        redsign.ChangeActiveState(false);
        greensign.ChangeActiveState(true);
  
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"2");
    }

    /// <summary>
    /// Reached when the lock's tap counter runs out. It opens the door exactly as a solved code
    /// does and differs only in showing dialogue branch "3".
    /// </summary>
    void codeBroken()
    {
        codeLock.codeWasBroken.RemoveListener(codeBroken);
        MYGameManager.instance.setStateForKey(lockUnlocked,true);
        MYGameManager.instance.screenIsFree=true;
        closedDoor.ChangeActiveState(false);
        openedDoor.ChangeActiveState(true);
        redsign.ChangeActiveState(false);
        greensign.ChangeActiveState(true);
        
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"3");
    }




    void Update()
    {
        
    }
        
    public void pickBook()
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"0");
    }




    public void doorClicked_1()
    {
        MYGameManager.instance.audioManager.playSoundWithName("Door");
        MYGameManager.instance.loadLevelName("ep1sc6");
    }

    public void doorClicked_2()
    {
        // Without lockUnlocked, the door only shows dialogue branch "1".
        if(MYGameManager.instance.chekStateForKey(lockUnlocked))
        {
            MYGameManager.instance.audioManager.playSoundWithName("Door");
            MYGameManager.instance.loadLevelName("ep1sc7_2");
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"1");
        }
    }



    public override void eventInvoked(string eventName)
    {
        if(eventName=="codeLock")
        {
            // Opening the lock is deferred until the current dialogue completes; showLock then
            // unsubscribes itself, so later dialogues do not reopen the lock.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(showLock);
        }
    }


    /// <summary>
    /// Subscribes to the lock's results before turning it on. Closing the lock unsolved leaves them
    /// subscribed, so they are removed first and opening the lock again does not stack them.
    /// </summary>
    void showLock()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(showLock);
        MYGameManager.instance.screenIsFree=false;
        codelocksound.Play();
        // flagToExecute is set true here, and the lock sets it back to false when every button is
        // on.
        MYGameManager.instance.flagToExecute=true;
        codeLock.codeWasCompleted.RemoveListener(codeUnlocked);
        codeLock.codeWasBroken.RemoveListener(codeBroken);
        codeLock.codeWasCompleted.AddListener(codeUnlocked);
        codeLock.codeWasBroken.AddListener(codeBroken);
        codeLock.gameObject.SetActive(true);

    }



    public void OnEnable()
    {
        
        base.OnEnable();
    }

    private void OnDisable()
    {

        base.OnDisable();
    }


}

/*
 * Runs a scene whose door stays locked until the player has triggered dindinInteract and checked
 * all three windows. Each of those interactions shows an error-dialogue branch and records a flag
 * through itemWasInteract, which sets ep1sc4_allChek and shows branch "4" once all four flags are
 * true. After that, the closed door, clicked directly or reached through the doorPickMix event,
 * swaps to the opened door, which loads ep1sc6. A journalist dialogue starts automatically shortly
 * after the scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep1sc4_Controller : sceneControl
{
    public AudioSource lockSound;
    public AudioSource dindonSound;
    
    

    public simpleAnim doorAnim;
    public Dialogues errorDialogues;
    public Dialogues journalistDialog;
    public GameObject closedDoor;
    public GameObject openedDoor;



    string journalistDialoged="journalistDialoged";
    string windCheked_1="windCheked_1";
    string windCheked_2="windCheked_2";
    string windCheked_3="windCheked_3";
    string ep1sc4_allChek="ep1sc4_allChek";
    string dindonCalled="dindonCalled";
    string doorPickMix="doorPickMix";
    

    void Start()
    {
        string scName = "ep1sc4";

        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }
        
        
        // After a 0.9 second delay, startAction calls journalistTouched as if the player had
        // tapped the journalist.
        StartCoroutine(startAction());
    }


    IEnumerator startAction()
    {
        yield return new WaitForSeconds(0.9f);
        journalistTouched();
    }

    

    /// <summary>
    /// The first call sets the flag and shows dialogue tree branch "0"; every later call, including
    /// the automatic one on a reload, shows branch "1".
    /// </summary>
    public void journalistTouched()
    {
        if(!MYGameManager.instance.chekStateForKey(journalistDialoged))
        {
            MYGameManager.instance.setStateForKey(journalistDialoged,true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(journalistDialog,"0");
                    }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(journalistDialog,"1");
        }
    }


    
    public void dindinInteract()
    {
        dindonSound.Play();
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"1");
        itemWasInteract(dindonCalled);
    }

    /// <summary>
    /// Windows 1 and 2 share dialogue branch "2"; window 3 has its own branch, "3".
    /// </summary>
    public void wind1Interact()
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"2");
        itemWasInteract(windCheked_1);
    }
    public void wind2Interact()
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"2");
        itemWasInteract(windCheked_2);
    }
    public void wind3Interact()
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"3");
        itemWasInteract(windCheked_3);
    }

    /// <summary>
    /// Records key, then tests all four flags, but only while ep1sc4_allChek is unset. The
    /// completion dialogue therefore appears once, on whichever interaction supplies the last
    /// missing flag; repeating an interaction only sets its flag again.
    /// </summary>
    private void itemWasInteract(string key)
    {
        Debug.Log("itemWasInteract: "+key);
        MYGameManager.instance.setStateForKey(key,true);
        
        if(!MYGameManager.instance.chekStateForKey(ep1sc4_allChek))
        {
            if(MYGameManager.instance.chekStateForKey(dindonCalled) && 
                MYGameManager.instance.chekStateForKey(windCheked_1) && 
                    MYGameManager.instance.chekStateForKey(windCheked_2) && 
                        MYGameManager.instance.chekStateForKey(windCheked_3))
                        {
                            MYGameManager.instance.setStateForKey(ep1sc4_allChek,true);
                            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"4");
                        }
        }
    }

    public void openedDoorInteract()
    {
        MYGameManager.instance.loadLevelName("ep1sc6");
        MYGameManager.instance.audioManager.playSoundWithName("Door");
    }
    

    /// <summary>
    /// Without ep1sc4_allChek it shows branch "0"; otherwise it disables the closed door's
    /// interaction item, enables the opened one, plays the lock sound and shows branch "5".
    /// </summary>
    public void closedDoorInteract()
    {
        if(!MYGameManager.instance.chekStateForKey(ep1sc4_allChek))
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"0");
        }
        else
        {
            closedDoor.GetComponent<InteractionItem>().ChangeActiveState(false);
            openedDoor.GetComponent<InteractionItem>().ChangeActiveState(true);
            lockSound.Play();
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDialogues,"5");
        }
    }

    public override void eventInvoked(string eventName)
    {
        Debug.Log("eventInvoked "+eventName);
        if(eventName==doorPickMix)
        {
            closedDoorInteract();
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


}

/*
 * Drives a scene where the player collects chalk, and a lockpick from a casket, before leaving
 * through a door. Each pickup sets its own persistent flag, and whichever pickup completes the
 * pair also sets ep1sc2_thingsPicked; the door click sets that flag too when the inventory already
 * holds both items. Scene events arrive through eventInvoked and either play a sound or open a
 * dialogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep1sc3_Controller : sceneControl
{
    public AudioSource chalkSound;
    public AudioSource catSound;
    
    public simpleAnim doorAnim;

    public CameraMover cameraAnim;
    public Animator casketAnimator;

    public InteractionItem chalk;
    public Dialogues dial;



    /// <summary>
    /// Keys into the game manager's persistent state. Both pickup paths check these same strings,
    /// so renaming one breaks the pair check.
    /// </summary>
    string chalkPicked="chalkPicked";
    string lockPickPicked="lockPickPicked";
    string ep1sc2_thingsPicked="ep1sc2_thingsPicked";
    string callPaper="ep1sc2_call";


    void Start()
    {
        string scName = "ep1sc3";

        // A PlayerPrefs entry named after the scene makes the scene_load report to AppsFlyer go
        // out only the first time this scene loads on the device; Save writes the entry at once.
        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }
    }


    public void pickChalk()
    {
        if (!MYGameManager.instance.chekStateForKey(chalkPicked))
        {
            MYGameManager.instance.setStateForKey(chalkPicked, true);
            MYGameManager.instance.inventory.pickInventoryItemSilence("chalk", false);
            if (MYGameManager.instance.chekStateForKey(lockPickPicked))
            {
                MYGameManager.instance.setStateForKey(ep1sc2_thingsPicked, true);
            }
        }
    }

    public void pickLockPick()
    {
        if (!MYGameManager.instance.chekStateForKey(lockPickPicked))
        {
            StartCoroutine(StartAnimiCasket());
        }
    }

    private IEnumerator StartAnimiCasket()
    {
        // screenIsFree is cleared for the one second the casket takes to open, then restored
        // before the pickup.
        MYGameManager.instance.screenIsFree = false;
        casketAnimator.SetBool("open", true);
        yield return new WaitForSeconds(1f);
        MYGameManager.instance.screenIsFree = true;
        // The flag is checked again after the wait because a second click during the casket
        // animation could start another coroutine, and the lockpick must be picked only once.
        if (!MYGameManager.instance.chekStateForKey(lockPickPicked))
        {
            MYGameManager.instance.setStateForKey(lockPickPicked, true);
            MYGameManager.instance.inventory.pickInventoryItemSilence("lockpick", false);
            if (MYGameManager.instance.chekStateForKey(chalkPicked))
            {
                MYGameManager.instance.setStateForKey(ep1sc2_thingsPicked, true);
            }
        }
        yield return null;
    }

    public void doorClicked()
    {
        
            if (MYGameManager.instance.inventory.itemNames.Contains("chalk") && MYGameManager.instance.inventory.itemNames.Contains("lockpick"))
            {
                MYGameManager.instance.setStateForKey(ep1sc2_thingsPicked, true);
            }
            cameraAnim.GoToTarget(doorAnim.gameObject);
        
        MYGameManager.instance.audioManager.playSoundWithName("Door");
        doorAnim.startAnimation();
        MYGameManager.instance.loadLevelName("ep1sc2");
    }

    public override void eventInvoked(string eventName)
    {
        if (eventName=="pick_chalk")
        {
            chalkSound.Play();
        }

        if (eventName=="catSound")
        {
            catSound.Play();
        }

        // callPaper holds the scene event name "ep1sc2_call", not a state key.
        if (eventName==callPaper)
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(dial);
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

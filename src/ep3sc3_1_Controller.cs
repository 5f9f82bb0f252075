/*
 * Runs one scene's door, cloak, cannon and boxes through flags stored in MYGameManager:
 * ActivateDoor handles clicks on these objects, and eventInvoked handles items used on them. The
 * guano, coal and sulfur events each set one mix flag and call chekAllMixes, which sets
 * cannonAllMix once all three are true. The shakle event then sets cannonReady, and fire waits for
 * its dialogue to finish before prepareFire starts the fire coroutine. That coroutine sets
 * doorUnlock, after which door 0 loads ep3sc4_3 instead of showing a dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene controller derived from sceneControl; it overrides eventInvoked, and OnEnable/OnDisable
/// only forward to the base class.
/// </summary>
public class ep3sc3_1_Controller : sceneControl
{


    /// <summary>
    /// Door branches: 0 and 2 come from clicking door 0 before and after door3Lock is set; 1 and 3
    /// come from the first and later lock events.
    /// </summary>
    public Dialogues doorDial;
    public Dialogues cannonDial;
    /// <summary>
    /// Branches 0 to 2 answer each loaded ingredient, 3 the shackle, 4 the completed mix, 5 a
    /// shackle used too early, and 6 firing before the cannon is ready.
    /// </summary>
    public Dialogues cannonMixingDial;
    public Dialogues boxes;

    /// <summary>
    /// Hidden by openCloak, which then activates cannon_interact in its place.
    /// </summary>
    public InteractionItem cloak;
    public InteractionItemBase cannon_interact;
    /// <summary>
    /// The fire coroutine swaps cannon_fire for cannon_empty after the shot.
    /// </summary>
    public InteractionItem cannon_fire;
    public InteractionItem cannon_empty;
    /// <summary>
    /// Enabled by the fire event; the fire coroutine then sets its "shot" bool.
    /// </summary>
    public Animator cannon_animComponent;

    public Animator animComponent;


    public AudioSource locked;
    public AudioSource lockPickUse;
    public AudioSource coalAu;
    public AudioSource shakleAU;
    public AudioSource sulfurAU;
    public AudioSource shelk;
    /// <summary>
    /// Switched on when firing starts and switched off by both coroutines.
    /// </summary>
    public GameObject fitilAU;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region delegates
  

    /// <summary>
    /// Dispatches by object number: 0 the door, 1 the cloak, 2 the cannon, 3 the boxes; any other
    /// number does nothing.
    /// </summary>
    public void ActivateDoor(int doorNumber)
    {

        switch (doorNumber)
        {
            case 0:

                // door3chek is set on every click, before the branches below, so it is recorded
                // even when the door stays shut.
                MYGameManager.instance.setStateForKey("door3chek", true);

                // doorUnlock is set only in the fire coroutine, so this level load waits until the
                // cannon has fired.
                if (MYGameManager.instance.chekStateForKey("doorUnlock"))
                {
                    MYGameManager.instance.loadLevelName("ep3sc4_3");
                }
                else if (!MYGameManager.instance.chekStateForKey("door3Lock"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorDial, "0");
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorDial, "2");
                }

                break;
            case 1:
                // cloakOp is set before the coroutine starts, so a second click during the 0.6 s
                // wait does not start the coroutine again.
                if (!MYGameManager.instance.chekStateForKey("cloakOp"))
                {
                    MYGameManager.instance.setStateForKey("cloakOp", true);
                    StartCoroutine(openCloak());                   
                }
                break;
            case 2:

                // The first look at the cannon shows branch 0, and every later look shows branch
                // 1.
                if (!MYGameManager.instance.chekStateForKey("canonObserved"))
                {
                    MYGameManager.instance.setStateForKey("canonObserved", true);
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonDial, "0");
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonDial, "1");
                }
                break;

            case 3:
                if (!MYGameManager.instance.chekStateForKey("e3scissorsGet"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boxes, "0");
                    // The flag is set only when the pickup returns true; otherwise the next click
                    // shows branch 0 again and retries the pickup.
                    if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3scissors", false))
                    {
                        MYGameManager.instance.setStateForKey("e3scissorsGet", true);
                    }
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(boxes, "1");
                }
                break;

        }
    }

    #endregion



    #region event


    public void OnEnable()
    {
        base.OnEnable();
        
    }

    private void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Each event name is tested in its own if block. "lock" matches two blocks in a row, so the
    /// locked sound plays and then the lock-pick logic runs.
    /// </summary>
    public override void eventInvoked(string eventName)
    {
        // Gives e3hairCowle once receptGet is set and hairCowleGet is not; otherwise it shows the
        // mix error. The return skips every other check.
        if (eventName == "hairCowle")
        {
            if (!MYGameManager.instance.chekStateForKey("hairCowleGet")
            && MYGameManager.instance.chekStateForKey("receptGet"))
            {
                MYGameManager.instance.replicas.activateReplicaNumber(1);

                if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3hairCowle", false))
                {
                    MYGameManager.instance.setStateForKey("hairCowleGet", true);
                }
            }
            else
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
            return;

        }

        if (eventName == "lock")
        {
            locked.Play();
        }


        if (eventName == "lock")
        {
            // The first lock use plays the pick sound, sets door3Lock and shows branch 1; later
            // uses show branch 3.
            if (!MYGameManager.instance.chekStateForKey("door3Lock"))
            {
                lockPickUse.Play();
                MYGameManager.instance.setStateForKey("door3Lock", true);
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorDial, "1");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorDial, "3");
            }
        }

        // Each ingredient removes its item and sets its own flag before the check, so the order
        // does not matter. For example, after guano and coal the check fails, and sulfur then
        // makes all three true.
        if (eventName == "guano")
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "0");
            MYGameManager.instance.inventory.removeItemForName("e3guano");
            MYGameManager.instance.setStateForKey("e3guanoMix", true);
            chekAllMixes();
        }

        if (eventName == "coal")
        {
            coalAu.Play();
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "1");
            MYGameManager.instance.inventory.removeItemForName("e3coal");
            MYGameManager.instance.setStateForKey("e3coalMix", true);
            chekAllMixes();
        }

        if (eventName == "sulfur")
        {
            sulfurAU.Play();
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "2");
            MYGameManager.instance.inventory.removeItemForName("e3sulfur");
            MYGameManager.instance.setStateForKey("e3sulfurMix", true);
            chekAllMixes();
        }

        if (eventName == "shakle")
        {
            // The shackle is accepted only after cannonAllMix is set; otherwise branch 5 shows and
            // the item stays in the inventory.
            if (MYGameManager.instance.chekStateForKey("cannonAllMix"))
            {
                shakleAU.Play();
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "3");
                MYGameManager.instance.inventory.removeItemForName("e3shackle");
                MYGameManager.instance.setStateForKey("cannonReady", true);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "5");
            }
        }

        if (eventName == "fire")
        {

            if (MYGameManager.instance.chekStateForKey("cannonReady"))
            {
                // Once doorUnlock is set, firing again does nothing and shows no dialogue.
                if (!MYGameManager.instance.chekStateForKey("doorUnlock"))
                {
                    cannon_animComponent.enabled = true;
                    fitilAU.SetActive(true);
                    shelk.Play();
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonDial, "3");
                    // prepareFire runs when the branch 3 dialogue completes.
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(prepareFire);
                }
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "6");
            }
        }
    }

    /// <summary>
    /// Shows branch 4 on every call in which all three mix flags are true.
    /// </summary>
    void chekAllMixes()
    {
        if (MYGameManager.instance.chekStateForKey("e3sulfurMix") && MYGameManager.instance.chekStateForKey("e3guanoMix") && MYGameManager.instance.chekStateForKey("e3coalMix"))
        {
            MYGameManager.instance.setStateForKey("cannonAllMix", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonMixingDial, "4");
        }
    }

    /// <summary>
    /// Removes itself before starting the coroutine, so each registration in the fire event starts
    /// exactly one shot.
    /// </summary>
    void prepareFire()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(prepareFire);
        StartCoroutine(fire());
    }
    #endregion


    /// <summary>
    /// Holds screenIsFree false for 0.6 s while the animator plays, then replaces the cloak with
    /// the cannon interaction.
    /// </summary>
    IEnumerator openCloak()
    {
        MYGameManager.instance.screenIsFree = false;
        animComponent.enabled = true;
        fitilAU.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        cloak.ChangeActiveState(false);
        cannon_interact.ChangeActiveState(true);
        MYGameManager.instance.screenIsFree = true;
    }

    IEnumerator fire()
    {
        // doorUnlock is set before the wait, so it is already stored while the shot animation
        // runs.
        MYGameManager.instance.setStateForKey("doorUnlock", true);
        MYGameManager.instance.screenIsFree = false;
        cannon_animComponent.SetBool("shot", true);
        fitilAU.SetActive(false);
        // After 1.1 s the loaded cannon is swapped for the empty one and input is freed before the
        // closing dialogue.
        yield return new WaitForSeconds(1.1f);
        
        cannon_fire.ChangeActiveState(false);
        cannon_empty.ChangeActiveState(true);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(cannonDial, "4");


    }


}

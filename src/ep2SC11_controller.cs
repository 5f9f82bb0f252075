/*
 * Controls a scene with a door and a two-part fridge, driven by state keys and by sceneControl
 * events routed to eventInvoked. The first use of door 0 or the top fridge shows refregeratorSee
 * once, sets "refrSee" and then replays the same door number. The flintToFridge and tryRefr events
 * remove the "cage" item and set "flintInFridge". Taking it back out sets "flintGetOnBoard" and
 * saves. Each multi-step sequence is chained through a DialogShowComplete listener that removes
 * itself before it acts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ep2sc11_controller : sceneControl
{
    /// <summary>
    /// The door number to replay in refrSEEEAFTER after the first-look dialogue; only 0 or 1 is
    /// stored.
    /// </summary>
    private int cickD;

    public AudioSource mau, mrrr, doorSound, parrotSound, itemPick, refr;
    public simpleAnim door;


    // Start is called before the first frame update
    void Start()
    {
        if (MYGameManager.instance.inventory.itemsContains("cage"))
        {
            parrotSound.Play();
            MYGameManager.instance.textManager.showDialogueWithDialogues(visitwithcage);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void refrSEEEAFTER()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(refrSEEEAFTER);
        // The replay takes the normal branch because "refrSee" is now set, so the player gets the
        // door or top fridge they first clicked.
        ActivateDoor(cickD);
    }

    public void ActivateDoor(int doorNumber)
    {
        switch (doorNumber)
        {
            case 0:
                if (!MYGameManager.instance.chekStateForKey("refrSee"))
                {
                    MYGameManager.instance.setStateForKey("refrSee", true);
                    cickD = 0;
                    MYGameManager.instance.textManager.showDialogueWithDialogues(refregeratorSee);
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(refrSEEEAFTER);
                }
                else
                {
                    // While flintInFridge is set and flintGetOnBoard is not, the exit shows
                    // needGetFlint instead of leaving.
                    if (MYGameManager.instance.chekStateForKey("flintInFridge")
                        && !MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(needGetFlint);
                    }
                    else
                    {
                        doorSound.Play();
                        door.startAnimation();
                        MYGameManager.instance.loadLevelName("ep2sc6_2");
                    }
                }
                break;

            case 1:
                if (!MYGameManager.instance.chekStateForKey("refrSee"))
                {
                    MYGameManager.instance.setStateForKey("refrSee", true);
                    cickD = 1;
                    MYGameManager.instance.textManager.showDialogueWithDialogues(refregeratorSee);
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(refrSEEEAFTER);
                }
                else
                {
                    StartCoroutine(activateGOafterpause(topFridfe));
                }
                break;

            case 2:
                // Door 2 opens the bottom part with no refrSee check.
                StartCoroutine(activateGOafterpause(botFridfe));
                break;

        }
    }
    /// <summary>
    /// Plays the fridge sound, then shows the given fridge part 0.25 s later.
    /// </summary>
    IEnumerator activateGOafterpause(GameObject gm)
    {
        refr.Play();
        yield return new WaitForSeconds(0.25f);
        gm.SetActive(true);
        yield return null;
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
        if (eventName == "mau")
        {
            mau.Play();
        }
        if (eventName == "mrr")
        {
            mrrr.Play();
        }
        if (eventName == "tryToCook")
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(trycoock);
        }
        if (eventName == "flintToFridge")
        {
            flitToRefr();
        }
        if (eventName == "tryRefr")
        {
            StartCoroutine(activateGOafterpause(botFridfe));
            // Both coroutines wait 0.25 s, so flitToRefr runs at about the moment the bottom part
            // appears.
            StartCoroutine(flitToRefrAfterPause());
            
        }
    }
    IEnumerator flitToRefrAfterPause()
    {
        yield return new WaitForSeconds(0.25f);
        flitToRefr();
        yield return null;
    }

    /// <summary>
    /// Sets the state and enables the flintInFridge interaction. When flintInFridge_1_1 completes,
    /// afterDialog starts flintFridge.
    /// </summary>
    void flitToRefr()
    {
        MYGameManager.instance.inventory.removeItemForName("cage");
        MYGameManager.instance.setStateForKey("flintInFridge", true);
        flintInFridge.ChangeActiveState(true);
        MYGameManager.instance.textManager.showDialogueWithDialogues(flintInFridge_1_1);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDialog);
    }
    void afterDialog()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDialog);
        StartCoroutine(flintFridge());         
    }
    /// <summary>
    /// Closes the bottom fridge view and resets its animation, then swaps flintHot for flintCold.
    /// It shows flintInFridge_1 after a further 0.1 s, 0.25 s after the earlier dialogue completed.
    /// </summary>
    IEnumerator flintFridge()
    {
        yield return new WaitForSeconds(0.15f);
        botFridfe.SetActive(false);
        botFridgeSA.restart();
        flintCold.SetActive(true);
        flintHot.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(flintInFridge_1);
        yield return null;
    }
    public void closeRefregerator()
    {
        // ihaveidea appears only when flint_th_dial and flintGetOnBoard are set and flintInFridge
        // is clear. In that state the flint has already been taken back out.
        if(MYGameManager.instance.chekStateForKey("flint_th_dial"))
        {
            if(MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
            {
                if(!MYGameManager.instance.chekStateForKey("flintInFridge"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(ihaveidea);
                }
            }
        }
    }

    /// <summary>
    /// Setting flintGetOnBoard here unblocks the exit in ActivateDoor and lets closeRefregerator
    /// offer ihaveidea.
    /// </summary>
    public void getFlintFromFridge()
    {
        MYGameManager.instance.setStateForKey("flintInFridge", false);
        MYGameManager.instance.setStateForKey("flintGetOnBoard", true);
        flintInFridge.ChangeActiveState(false);
        flintCold.SetActive(false);
        MYGameManager.instance.textManager.showDialogueWithDialogues(flintInFridge_2);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
    }
    void startSuperAction()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
        flintInFridge.ChangeActiveState(false);
        botFridfe.SetActive(false);
        botFridgeSA.restart();
        flintOnBoard.SetActive(true);
        // The save comes after flintGetOnBoard was set in getFlintFromFridge and after
        // flintOnBoard is shown.
        MYGameManager.instance.SaveGameData();
    }
    /// <summary>
    /// Code 0 hides the sausage interaction, picks "sausage" and chooses its reply by
    /// cat_need_sosage. Code 1 only shows refer_cheze. Code 2 hides the fish interaction and picks
    /// "fish". The pick sound plays before the switch, for any code.
    /// </summary>
    public void activRefregItem(int code)
    {
        itemPick.Play();
        switch (code)
        {
            case 0:
                refer_sosage_item.ChangeActiveState(false);
                if (!MYGameManager.instance.chekStateForKey("cat_need_sosage"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(refer_sosige_notCAt);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(refer_sosige_cat);
                }
                MYGameManager.instance.inventory.pickInventoryItemSilence("sausage", false);
                break;
            case 1:
                MYGameManager.instance.textManager.showDialogueWithDialogues(refer_cheze);
                break;
            case 2:
                refer_shprot_item.ChangeActiveState(false);
                MYGameManager.instance.textManager.showDialogueWithDialogues(refer_shprot);
                MYGameManager.instance.inventory.pickInventoryItemSilence("fish", false);
                break;
        }
    }

    public Dialogues refregeratorSee, visitwithcage, trycoock, ihaveidea, needGetFlint;
    public Dialogues refer_cheze, refer_sosige_notCAt, refer_sosige_cat, refer_shprot;
    public InteractionItem refer_cheze_item, refer_shprot_item, refer_sosage_item;
    public Dialogues flintInFridge_1_1, flintInFridge_1, flintInFridge_2;
    public InteractionItem flintInFridge;
    public GameObject flintOnBoard;
    public simpleAnim botFridgeSA;
    public GameObject flintHot, flintCold;
    public GameObject topFridfe, botFridfe;
}

/*
 * Leads one object interaction into a mini-game. interactBigSund starts chestAnim and a dialogue,
 * afterDial opens miniGameObject when that dialogue ends, and completeGame closes it after 0.8 s
 * and records vamp_wax. Once vamp_wax is set, interactBigSund does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene controller derived from sceneControl; eventInvoked handles only hairCowle.
/// </summary>
public class ep3sc4_3_Controller : sceneControl
{
    public Animator chestAnim;
    public GameObject miniGameObject;
    public Dialogues bigSundDial;

    // Start is called before the first frame update
    void Start()
    {
        
    }


   public void interactBigSund()
   {
        if (!MYGameManager.instance.chekStateForKey("vamp_wax")) {
            chestAnim.enabled = true;
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(bigSundDial, "0");
            // afterDial removes itself, so each interaction opens the mini-game once.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
        }
   }
    void afterDial() {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        openMiniGame();
    }

    void openMiniGame() {
        miniGameObject.SetActive(true);
    }

    /// <summary>
    /// Public entry point; the 0.8 s delay in endGameCor comes before the mini-game is hidden.
    /// </summary>
    public void completeGame() {
        StartCoroutine(endGameCor());
           }

    IEnumerator endGameCor() {
        yield return new WaitForSeconds( 0.8f);
        miniGameObject.SetActive(false);
        endGAme();
    }
    /// <summary>
    /// Sets vamp_wax, shows branch 1, then shows branch 3 if e3invBook_completed is not set and
    /// branch 2 if it is.
    /// </summary>
    void endGAme() {

        MYGameManager.instance.setStateForKey("vamp_wax", true);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(bigSundDial, "1");
        if (!MYGameManager.instance.chekStateForKey("e3invBook_completed")){
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(bigSundDial, "3");
        }
        else {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(bigSundDial, "2");
        }
    }

    #region event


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

    }


#endregion
   
}

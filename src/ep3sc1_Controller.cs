/*
 * Runs a scene whose objects, reached through touchObj codes 0 to 4, answer with dialogue branches
 * chosen by MYGameManager flags such as "find_0" to "find_3" and "tableChek". The director's
 * choices are rebuilt into myStrOptions from those flags and mapped back to dialogues through
 * dialList. A magic sequence is chained through one-shot DialogShowComplete listeners and the
 * shared stateOpeningGame value: sit down, the elemetsPuzle minigame, the cast animation, then
 * stand up, ending with "find_2" set and the game saved. The first visit hands out starting items,
 * and the "wakeUped" flag turns a visit into the closing dialogue followed by a jump to ep3sc11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Serializable, so Unity can show and fill a list of key and dialogue pairs; dialForKey searches
/// that list by key.
/// </summary>
[System.Serializable]
public class dialKey
{
    public string key;
    public Dialogues value;
}

public class ep3sc1_Controller : sceneControl {
    public AudioSource waterAU;
    public AudioSource obryadAU;
    public Animator obryadAnimator;
    public Dialogues water;
    public Dialogues autoDialLast;
    public InteractionItem socks;
    public Dialogues autoDial;
    public Dialogues carta;
    public Dialogues carta_podvalCheked;
    public Dialogues needMagic;
    public Dialogues tableObserve;
    public Dialogues DirectorStartOpt;
    public Dialogues tumba;
    public Dialogues callMagic;
    /// <summary>
    /// Cowle needs at least three entries and Dow at least two, because setSittingState uses
    /// indices 0 and 1 and getCard uses Cowle[2].
    /// </summary>
    public List<GameObject> Cowle;
    public List<GameObject> Dow;
    /// <summary>
    /// Needs at least eight entries, since updateDialOptions reads indices 0, 6 and 7 directly.
    /// </summary>
    public List<dialKey> dialList;
    public GameObject miniGame;

    public Dictionary<string,Dialogues> dialOptions;
    public List<string> myStrOptions;
    /// <summary>
    /// Counts counterChek calls since this scene started; the value is not stored in the game
    /// state.
    /// </summary>
    int count;
    /// <summary>
    /// Picks the step afterPrepare runs: 0 sits down, 1 opens the minigame and 2 takes the card.
    /// Each caller sets it before subscribing afterPrepare.
    /// </summary>
    int stateOpeningGame;
    elemetsPuzle puzle;

	// Use this for initialization
	void Start () {

        // elemetsPuzle must sit on the same GameObject; openMiniGame calls it.
        puzle = GetComponent<elemetsPuzle>();





        count = 0;
        // The flag is set at once, so autoDial, the three starting items and "e3invBook_max" set
        // to 6 are given only on the first visit.
        if (!MYGameManager.instance.chekStateForKey("e3sc1AUTO"))
        {
            MYGameManager.instance.setStateForKey("e3sc1AUTO", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial);

            MYGameManager.instance.inventory.pickInventoryItemSilence("e3MBook", true);
            MYGameManager.instance.setIntStateForKey("e3invBook_max", 6);
            MYGameManager.instance.inventory.pickInventoryItemSilence("e3lockpick", true);
            MYGameManager.instance.inventory.pickInventoryItemSilence("e3photo", true);
        }

        // "wakeUped" turns entering this scene into the closing dialogue, autoDialLast. The "hard"
        // flag picks branch 1 or 2, then the scene jumps to ep3sc11.
        if (MYGameManager.instance.chekStateForKey("wakeUped"))
        {
            if (MYGameManager.instance.chekStateForKey("hard"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(autoDialLast, "1");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(autoDialLast, "2"); ;

            }

            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterLast);

        }

        // Runs on every start, so the choices match the flags as loaded.
        updateDialOptions();
    }

    void afterLast()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterLast);
        MYGameManager.instance.loadLevelName("ep3sc11");
    }

    /// <summary>
    /// The order matters, because answerChoosed treats the last entry as the exit. Example: with
    /// only "find_0" and "safe_visit" set, the list holds dialList[0].key and "e3safeKeyDDial".
    /// Having fewer than three, it gains the dialList[7] key, stays below four, and ends with the
    /// exit key as its fourth entry, at index 3.
    /// </summary>
    void updateDialOptions()
    {
        myStrOptions.Clear();
        // Because of the else-if, dialList[6] is offered only when the dialList[0] condition fails
        // and "find_2" is still unset.
        if (MYGameManager.instance.chekStateForKey("find_0") && !MYGameManager.instance.chekStateForKey("find_1"))
        {
            myStrOptions.Add(dialList[0].key);
        }
        else if (!MYGameManager.instance.chekStateForKey("find_2"))
        {
            myStrOptions.Add(dialList[6].key);
        }

        if (MYGameManager.instance.chekStateForKey("safe1"))
        {
            myStrOptions.Add("e3zavFindDDial");
        }else if (MYGameManager.instance.chekStateForKey("safe_visit"))
        {
            myStrOptions.Add("e3safeKeyDDial");
        }

        if (MYGameManager.instance.chekStateForKey("door2chek") && !MYGameManager.instance.chekStateForKey("door2open"))
        {
            myStrOptions.Add("e3zap2DDial");
        }

        if (MYGameManager.instance.chekStateForKey("door3Lock") && !MYGameManager.instance.chekStateForKey("doorUnlock"))
        {
            myStrOptions.Add("e3zap3DDial");
        }

        if (MYGameManager.instance.chekStateForKey("receptGet") && !MYGameManager.instance.chekStateForKey("sockGeted"))
        {
            myStrOptions.Add("e3socksDDial");
        }

        // The count is taken before the exit key is added.
        if (myStrOptions.Count < 3)
        {
            myStrOptions.Add(dialList[7].key);
        }

        if (myStrOptions.Count >= 4 && myStrOptions.Contains("e3zap2DDial"))
        {
            myStrOptions.Remove("e3zap2DDial");
        }

        // Added on every rebuild as the final entry, which answerChoosed handles as the exit.
        myStrOptions.Add("ep2sc9_FlintOptions_0_24");
    }

    public void touchObj(int code)
    {
        //0 -cabinet
        //1 - darektirroom
        //2 - drawer
        //3 - tumba

        switch (code)
        {
            case 0:
                //cabinet

                if (!MYGameManager.instance.chekStateForKey("find_0")) { }

                // Until "find_1" only branch "0" plays. Until "find_2", branch "1" plays once
                // (setting "tableChek") and "3" after, each time counting toward counterChek.
                // Then, with "find_3", the card is taken once via stateOpeningGame 2 and "5" plays
                // after; without it, "3" plays.
                if (!MYGameManager.instance.chekStateForKey("find_1"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "0");
                    return;
                }

                if (!MYGameManager.instance.chekStateForKey("find_2")) {
                    if (!(MYGameManager.instance.chekStateForKey("tableChek")))
                    {
                        MYGameManager.instance.setStateForKey("tableChek", true);
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "1");
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "3");
                    }
                    counterChek();
                    return; }

                if (MYGameManager.instance.chekStateForKey("find_3"))
                {
                    if (!(MYGameManager.instance.chekStateForKey("find_card")))
                    {
                        MYGameManager.instance.setStateForKey("find_card", true);
                        stateOpeningGame = 2;
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "2");
                        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrepare);
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "5");
                    }
                    return;
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "3");
                }
                break;

            case 1:
                //desk DIRECTOR

                if (!MYGameManager.instance.chekStateForKey("find_0"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(DirectorStartOpt, "0");
                }
                else
                {
                    // Once "find_0" is set, branch "2" plays and the choice list follows when it
                    // ends.
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(DirectorStartOpt, "2");
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(showDirectorDialOpt);
                }
                break;

            case 2:
                counterChek();
                break;
            case 3:
                //Tumba
                if (!MYGameManager.instance.chekStateForKey("find_1"))
                {
                    // Branch "0" plays until "find_1" is set, "1" until "find_2" is set, then "2".
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tumba, "0");
                }
                else
                {
                    if (!MYGameManager.instance.chekStateForKey("find_2"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tumba, "1");
                        break;

                    }
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tumba, "2");
                }
                break;
            case 4:
                counterChek();
                break;
            default: break;
        }
    }

    void showDirectorDialOpt()
    {
        // Both this listener and answerChoosed unsubscribe on their first call, so each menu
        // opening handles one click.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(showDirectorDialOpt);
        MYGameManager.instance.textManager.showDialOtionsWithDialog(DirectorStartOpt, "3", myStrOptions);
        
        MYGameManager.instance.textManager.dialogInterfaceManager.DialogClicked.AddListener(answerChoosed);
    }

    /// <summary>
    /// Linear search that returns the first pair with a matching key, or null when no key matches.
    /// </summary>
    Dialogues dialForKey(string key) {
        foreach (dialKey pair in dialList)
        {
            if (key == pair.key)
            {
                return pair.value;
            }
        }
        return null;
    }

    void answerChoosed(int index)
    {
        MYGameManager.instance.textManager.dialogInterfaceManager.DialogClicked.RemoveListener(answerChoosed);
        // The last index is the exit entry, so choosing it closes the menu with no dialogue.
        if (index == myStrOptions.Count-1)
        {
            return;
        }
        string key = myStrOptions[index];
        Dialogues value = dialForKey(key);
        // Keys with no dialList entry, such as the flag-based ones with no matching pair, do
        // nothing.
        if (value == null) { return; }
        
        // Setting "find_1" and rebuilding drops the dialList[0] choice, which needs "find_1"
        // unset; the key was already read before the rebuild.
        if (key == "e3podvalDDial")
        {
            MYGameManager.instance.setStateForKey("find_1", true);
            updateDialOptions();
        }
        
        MYGameManager.instance.textManager.showDialogueWithDialogues(value);
    }




    public void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        base.OnDisable();
    }


    void counterChek()
    {
        // From the third call on, with "tableChek" set, the first pass sets "tumbMag" and
        // "needMagRep" and shows needMagic. Example: touching code 2 three times after "tableChek"
        // gives count 3, which passes count > 2.
        count++;
        if (count > 2 && (MYGameManager.instance.chekStateForKey("tableChek"))) {
            if (!(MYGameManager.instance.chekStateForKey("needMagRep")))
            {
                MYGameManager.instance.setStateForKey("tumbMag", true);
                MYGameManager.instance.setStateForKey("needMagRep", true);
                MYGameManager.instance.textManager.showDialogueWithDialogues(needMagic);
            }
        }
    }

    public override void eventInvoked(string eventName)
    {
        if (eventName == "hairCowle") {
            if ((!MYGameManager.instance.chekStateForKey("hairCowleGet")) && (MYGameManager.instance.chekStateForKey("receptGet")))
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
        }

        if (eventName == "magicUse") {
            // Works only while "tumbMag" is set; obryad clears it when the sequence ends.
            if (MYGameManager.instance.chekStateForKey("tumbMag"))
            {
                ActivateMagic();
            }
        }

        if (eventName == "socksDial")
        {
            if (!(MYGameManager.instance.chekStateForKey("sockGeted")))
            {


                // The flag, the socks item and the rebuilt choices change only if adding "e3socks"
                // succeeds; the rebuild drops "e3socksDDial".
                if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3socks", false))
                {
                    MYGameManager.instance.setStateForKey("sockGeted", true);
                    socks.ChangeActiveState(true);
                    updateDialOptions();
                    

                }
            }
        }

        if (eventName == "water") {
            waterAU.Play();

            // Holding "e3charPoison" empties it with branch "0"; every other case plays branch "1"
            // and swaps "e3charFull" for "e3charEmpty". The return keeps the two paths apart.
            if (MYGameManager.instance.inventory.itemsContains("e3charPoison"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "0");
                MYGameManager.instance.inventory.removeItemForName("e3charPoison");
                MYGameManager.instance.inventory.pickInventoryItemSilence("e3charEmpty", false);
                return;

            }

            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(water, "1");
            MYGameManager.instance.inventory.removeItemForName("e3charFull");
            MYGameManager.instance.inventory.pickInventoryItemSilence("e3charEmpty", false);
        }
    }

    void openMiniGame()
    {
        miniGame.SetActive(true);
        puzle.startGame();
    }

    public void finishGame()
    {

        // Resumes the chain after the minigame: callMagic "3" plays, and when it ends
        // afterMagicDial starts obryad.
        miniGame.SetActive(false);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(callMagic, "3");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterMagicDial);
    }



    public void ActivateDoor()
    {
        MYGameManager.instance.loadLevelName("ep3sc2");
    }

    void afterMagicDial()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterMagicDial);
        StartCoroutine(obryad());

    }

    void adterObryad()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(adterObryad);
        StartCoroutine(afetrobryad());
    }

    void ActivateMagic()
    {
        //start callingmagicDialog
        stateOpeningGame = 0;
        // Starts the chain. Branch "1" plays, then afterPrepare with 0 runs changePos, which sits
        // down, plays "2" and sets 1, so the next afterPrepare opens the minigame.
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(callMagic, "1");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrepare);
    }

    void afterPrepare()
    {
        // Removed first, because changePos subscribes this handler again for the next step.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPrepare);
        switch (stateOpeningGame)
        {
            case 0:
                //direct action
                StartCoroutine(changePos());
                break;
            case 1:
                //minigame action
                openMiniGame();
                break;

            case 2:
                //status obtainresursres rescourses
                StartCoroutine(getCard());
                break;

            default:
                break;
        }
        
    }

    void setSittingState(bool sit)
    {
        //0 is standing
        //1 is sitting
        Dow[0].SetActive(!sit);
        Cowle[0].SetActive(!sit);

        Dow[1].SetActive(sit);
        Cowle[1].SetActive(sit);

    }

    IEnumerator afetrobryad()
    {
        // screenIsFree is false for each timed step and set back to true when the wait ends.
        MYGameManager.instance.screenIsFree = false;
        obryadAnimator.SetBool("cast",false);
        yield return new WaitForSeconds(1.2f);
        MYGameManager.instance.screenIsFree = true;
        setSittingState(false);

    }

    IEnumerator obryad()
    {
        MYGameManager.instance.screenIsFree = false;
        obryadAnimator.SetBool("cast", true);
        obryadAU.Play();
        yield return new WaitForSeconds(1.2f);
        MYGameManager.instance.screenIsFree = true;

        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(callMagic, "0");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(adterObryad);
        // "find_2" is set and "tumbMag" cleared before SaveGameData, so the save holds both;
        // adterObryad later turns the cast off and stands up.
        MYGameManager.instance.setStateForKey("find_2", true);
        
        MYGameManager.instance.setStateForKey("tumbMag", false);
        MYGameManager.instance.SaveGameData();

        

    }



    IEnumerator changePos() {
        MYGameManager.instance.screenIsFree = false;
        setSittingState(true);
        yield return new WaitForSeconds(1.0f);
        MYGameManager.instance.screenIsFree = true;
        //current state is  calling minigame state;
        stateOpeningGame = 1;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(callMagic, "2");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrepare);

    }

    IEnumerator getCard() {
        MYGameManager.instance.screenIsFree = false;
        // Cowle[2] replaces Cowle[0] for 1.5 s; then tableObserve "4" plays, "e3card" is added and
        // Cowle[0] returns.
        Cowle[2].SetActive(true);
        Cowle[0].SetActive(false);

        yield return new WaitForSeconds(1.5f);

        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableObserve, "4");
        MYGameManager.instance.inventory.pickInventoryItemSilence("e3card", false);

        Cowle[0].SetActive(true);
        Cowle[2].SetActive(false);
    }

}

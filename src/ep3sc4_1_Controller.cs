/*
 * Runs a scene with a safe, a table and the zavhoz_sit/zavhoz_stand objects, and builds a list of
 * dialogue options from flags set in other scenes. The key event sets safe0; a lock event after
 * that sets safe1 and, once its dialogue ends, opens the safe through afterPrepare and openSafe.
 * The water event sets zavDrink, which enables the option list in touchObj case 1 and the book
 * pickup in case 2. Start builds the options with updateDialOptions, and answerChoosed maps the
 * chosen string to a Dialogues through dialList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene controller derived from sceneControl; OnEnable/OnDisable forward to the base class.
/// </summary>
public class ep3sc4_1_Controller : sceneControl
{

    public Dialogues safe;
    public InteractStateObject safeState;
    public InteractionItemBase keySafe;
    public InteractionItemBase zavhoz_stand;
    public InteractionItemBase zavhoz_sit;
    public InteractionItemBase doublekey;
    public Animator drinkAnim;

    public Dialogues zavhozDial;
    public Dialogues tableDial;


    /// <summary>
    /// Lookup from option key to answer dialogue; the first matching entry wins.
    /// </summary>
    public List<dialKey> dialList;


    /// <summary>
    /// Rebuilt by updateDialOptions; its last entry acts as the exit choice in answerChoosed.
    /// </summary>
    public List<string> myStrOptions;


    public AudioSource useKey;
    public AudioSource lockpick;
    // Start is called before the first frame update
    void Start()
    {

        // safe_visit is set on every start of this scene, before the option list is built.
        MYGameManager.instance.setStateForKey("safe_visit", true);
        updateDialOptions();
    }



/// <summary>
/// Removes itself first, then shows branch 6 with the options and registers answerChoosed to
/// receive the clicked index.
/// </summary>
private void showZavhozDialOpt()
{
    MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(showZavhozDialOpt);
    MYGameManager.instance.textManager.showDialOtionsWithDialog(zavhozDial, "6", myStrOptions);
    MYGameManager.instance.textManager.dialogInterfaceManager.DialogClicked.AddListener(answerChoosed);
}


#region touch Objects


/// <summary>
/// Codes: 0 the safe, 1 the zavhoz object, 2 the table; any other code does nothing.
/// </summary>
public void touchObj(int code)
{
    switch (code)
    {
        case 0:
            if (!MYGameManager.instance.chekStateForKey("safe0"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "0");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "4");
            }
            break;
        case 1:
            if (!MYGameManager.instance.chekStateForKey("zavDrink"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "0");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "4");
                // The option list appears only after the branch 4 dialogue finishes.
                MYGameManager.instance.textManager.DialogShowComplete.AddListener(showZavhozDialOpt);
            }
            break;
        case 2:
            if (!MYGameManager.instance.chekStateForKey("zavDrink"))
            {
                if (!MYGameManager.instance.chekStateForKey("safe1"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "0");
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "1");
                }
            }
            else
            {
                // zavtabchek is set in afterTable only when the book pickup succeeds, so a failed
                // pickup lets branch 2 and the attempt repeat.
                if (!MYGameManager.instance.chekStateForKey("zavtabchek"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "2");
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterTable);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "5");
                }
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

        if (eventName == "key")
        {
            // With no else branch, a key used after safe0 is set does nothing at all.
            if(!MYGameManager.instance.chekStateForKey("safe0")){
                useKey.Play();
                MYGameManager.instance.setStateForKey("safe0", true);
                keySafe.ChangeActiveState(true);
                MYGameManager.instance.inventory.removeItemForName("e3key");
                // safeState.Activate is called here and twice more in openSafe, at its start and
                // its end.
                safeState.Activate();
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "2");
     
            }
            
        }

        // Before the key: branch 1. After the key: the lock is picked and safe1 is set. After
        // safe1: the mix error.
        if (eventName == "lock")
        {
            if (!MYGameManager.instance.chekStateForKey("safe1"))
            {
                if (!MYGameManager.instance.chekStateForKey("safe0"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "1");
                }
                else
                {
                    lockpick.Play();
                    MYGameManager.instance.setStateForKey("safe1", true);
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "5");
                    // afterPrepare opens the safe once the branch 5 dialogue completes.
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrepare);
                }
            }
            else
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
        }

        if (eventName == "water")
        {
            if (!MYGameManager.instance.chekStateForKey("zavDrink"))
            {
                MYGameManager.instance.setStateForKey("zavDrink", true);
                drinkAnim.enabled = true;
                StartCoroutine(drinkAnimate());
            }
                else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "3");
            }
            // These two lines run on both branches, so every use of water removes e3charFull and
            // gives e3charEmpty. The return skips the poison check.
            MYGameManager.instance.inventory.removeItemForName("e3charFull");
            MYGameManager.instance.inventory.pickInventoryItemSilence("e3charEmpty", true);
            
            return;

        }

        // Poison only chooses a dialogue by zavDrink; it removes no item and sets no flag.
        if (eventName == "poison")
        {
            if (!MYGameManager.instance.chekStateForKey("zavDrink"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "2");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "5");
                
            }
        }
    }

void afterPrepare()
{
    MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPrepare);
    useKey.Play();
    StartCoroutine(openSafe());
}


    /// <summary>
    /// Removes itself, then on a successful pickup stores zavtabchek and find_4, sets the book
    /// counter to 1 and refreshes that inventory entry.
    /// </summary>
    void afterTable() {

        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterTable);
        if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3invBook", false))
        {
            MYGameManager.instance.setStateForKey("zavtabchek", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "3");
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(tableDial, "4");

            MYGameManager.instance.setStateForKey("find_4", true);
            MYGameManager.instance.setIntStateForKey("e3invBook_cnt", 1);
            MYGameManager.instance.inventory.updateInventarCountForName("e3invBook");
        }
    }
#endregion


/// <summary>
/// Blocks input for 1.5 s, then shows branch 1 and replaces zavhoz_sit with zavhoz_stand.
/// </summary>
IEnumerator drinkAnimate()
{
    MYGameManager.instance.screenIsFree = false;
    yield return new WaitForSeconds(1.5f); 
    MYGameManager.instance.screenIsFree = true;
    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(zavhozDial, "1");
    zavhoz_sit.ChangeActiveState(false);
    zavhoz_stand.ChangeActiveState(true);
}

    /// <summary>
    /// safeState is activated before and after the 1.5 s wait, and zavhoz_sit is activated at the
    /// end.
    /// </summary>
    IEnumerator openSafe()
    {
        MYGameManager.instance.screenIsFree = false;
        safeState.Activate();

        yield return new WaitForSeconds(1.5f); 

        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(safe, "3");
        
        safeState.Activate();

        zavhoz_sit.ChangeActiveState(true);
    }


#region DialOptions 
/// <summary>
/// Example: door2chek true, door2open false and door3Lock false give [e3zap2DDial, e3directorDDial,
/// ep2sc9_FlintOptions_0_24], so index 2 is the exit.
/// </summary>
void updateDialOptions() {
    myStrOptions.Clear();
    if(MYGameManager.instance.chekStateForKey("door2chek") && !MYGameManager.instance.chekStateForKey("door2open")){
        myStrOptions.Add("e3zap2DDial");
            
    }

    if(MYGameManager.instance.chekStateForKey("door3Lock") && !MYGameManager.instance.chekStateForKey("doorUnlock")){
        myStrOptions.Add("e3zap3DDial");

    }

    myStrOptions.Add("e3directorDDial");
    myStrOptions.Add("ep2sc9_FlintOptions_0_24");
}

void answerChoosed(int index)
{
    MYGameManager.instance.textManager.dialogInterfaceManager.DialogClicked.RemoveListener(answerChoosed);

    // The last index closes the list without a dialogue; this depends on the exit entry being
    // appended last.
    if (index == myStrOptions.Count-1)
    {
        return;
    }
    string key = myStrOptions[index];
    Dialogues diall = dialForKey(key);

    // A key with no entry in dialList ends the choice silently.
    if (diall == null) {
        return;
    }

    // This key sets find_1 and rebuilds the list before its dialogue is shown.
    if (key == "e3podvalDDial") {
        MYGameManager.instance.setStateForKey("find_1", true);
        updateDialOptions();
    }
    MYGameManager.instance.textManager.showDialogueWithDialogues(diall);
}

Dialogues dialForKey(string key) {

    foreach (dialKey k in dialList)
    {
        if (key == k.key) {
            return k.value;
        }
    }
    return null;

}

#endregion


}

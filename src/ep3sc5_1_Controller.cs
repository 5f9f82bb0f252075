/*
 * Counts visits through ep3VisitedScene and, once the visit int state is 9 or more, plays replica
 * 0 once and sets find_0. ActivateDoor leads back to ep3sc2, hands out a book page once, and picks
 * a mirror dialogue by flag priority. When needMeirror is set, the mirror item is given after its
 * dialogue ends. witch_hair only shows a dialogue, while hairCowle gives the item under the same
 * conditions used in the other scenes.
 */
using UnityEngine;

/// <summary>
/// Derives from ep3VisitedScene, which supplies chekVisit and getListOfBook.
/// </summary>
public class ep3sc5_1_Controller : ep3VisitedScene
{

    public AudioSource pageGet;
    public InteractionItem miniMirror;
    public Dialogues mirror;
    public Dialogues witchHair;
    // Start is called before the first frame update
    void Start()
    {
        chekVisit();

       if (!MYGameManager.instance.chekStateForKey("find_0")) {

            // Read after chekVisit. For example, 8 does nothing and 9 plays replica 0; find_0 then
            // keeps the replica from playing again on later visits.
            int visitCount = MYGameManager.instance.intStateForKey("visit");
            if (visitCount >= 9)
            {
                MYGameManager.instance.replicas.activateReplicaNumber(0);
                MYGameManager.instance.setStateForKey("find_0", true);
            }
       }

    }

    #region delegates
    
    public void ActivateDoor(int doorNumber)
    {

        switch (doorNumber)
        {
            case 0:
                MYGameManager.instance.loadLevelName("ep3sc2");
                break;
            case 1:
                // list5_1 makes the page pickup happen only once.
                if (!MYGameManager.instance.chekStateForKey("list5_1")) {
                    MYGameManager.instance.setStateForKey("list5_1", true);
                    getListOfBook();
                    pageGet.Play();
                }
                break;
            case 2:

                // Flags are checked in the order needMeirror, find_4, find_2, and the first true
                // one wins; for example, with find_4 and find_2 both set, branch 2 is shown.
                if (MYGameManager.instance.chekStateForKey("needMeirror")) {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(mirror, "3");
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(getMirror);
                    return;
                }
                if (MYGameManager.instance.chekStateForKey("find_4")) {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(mirror, "2");
                    return;
                }
                if (MYGameManager.instance.chekStateForKey("find_2"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(mirror, "1");
                    return;
                }
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(mirror, "0");

                break;
        }
    }

    /// <summary>
    /// Removes itself, then hides miniMirror only if the e3mirror pickup succeeds.
    /// </summary>
    void getMirror() {
    MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(getMirror);

                        if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3mirror", false))
                        {
                            miniMirror.ChangeActiveState(false);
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



        // Uses the same condition as hairCowle but only shows the witchHair dialogue, or the mix
        // error when the condition fails.
        if (eventName == "witch_hair")
        {
            if (!MYGameManager.instance.chekStateForKey("hairCowleGet")
            && MYGameManager.instance.chekStateForKey("receptGet"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(witchHair, "0");
            }
            else
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
            return;

        }


        // Without an else, a failed condition here does nothing silently, unlike the hairCowle
        // handlers in the other scenes.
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

        }

    }


#endregion

}

/*
 * Shows an intro dialogue on the first entry to the scene, gives e3sulfur from the drAGON object
 * once, and maps observe codes 1 to 4 onto stelag branches. Of the item events, only hairCowle is
 * handled.
 */
using UnityEngine;

/// <summary>
/// Scene controller derived from sceneControl; OnEnable/OnDisable forward to the base class.
/// </summary>
public class ep3sc4_2_Controller : sceneControl
{
    public Dialogues auto;
    public Dialogues drAGON;
    public Dialogues stelag;
    // Start is called before the first frame update
    void Start()
    {
        // 4_2Auto keeps the intro dialogue from repeating on later loads.
        if (!MYGameManager.instance.chekStateForKey("4_2Auto"))
        {
            MYGameManager.instance.setStateForKey("4_2Auto", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(auto, "0");
        }
    }


    public void observeit(int kk)
    {
        switch (kk)
        {
            case 0:
                // seraGet is set only when the pickup succeeds, so branch 1 and the pickup repeat
                // until it does.
                if (!MYGameManager.instance.chekStateForKey("seraGet")) {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(drAGON, "1");
                    if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3sulfur", false))
                    {
                        MYGameManager.instance.setStateForKey("seraGet", true);
                    }
                }
                else {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(drAGON, "0");
                }
                break;
            case 1:
            case 2:
            case 3:
            case 4:
                // Shifts the code down by one; for example, kk 3 gives k 2 and branch "2", so
                // codes 1 to 4 map to branches 0 to 3. Other codes do nothing.
                int k = kk - 1;
                string dialogKey = k.ToString();
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(stelag, dialogKey);

                break;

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

    /// <summary>
    /// Any event name other than hairCowle is ignored here.
    /// </summary>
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

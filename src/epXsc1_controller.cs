/*
 * On the first start it sets exStart and silently adds the pixie dust item to the inventory.
 * animComplete then opens the starting dialogue.
 */
using UnityEngine;

public class epXsc1_controller : MonoBehaviour
{
    public Dialogues startDial;

    // Start is called before the first frame update
    void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("exStart"))
        {
            MYGameManager.instance.setStateForKey("exStart", true);
            MYGameManager.instance.inventory.pickInventoryItemSilence("epXpixiedust", true);
        }
    }


    public void animComplete () 
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(startDial);
    }
}

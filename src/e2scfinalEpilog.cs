/*
 * Empties the inventory and plays the epilogue dialogue on start; when that dialogue completes, it
 * sets the "completed" flag and returns to the main menu.
 */
using UnityEngine;

public class e2scfinalEpilog : MonoBehaviour
{
    public Dialogues epilog;

    void Start()
    {
        MYGameManager.instance.inventory.clearAll();
        MYGameManager.instance.textManager.showDialogueWithDialogues(epilog);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
    }


    void afterDial()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        MYGameManager.instance.setStateForKey("completed",true);
        MYGameManager.instance.backToMain();
    }
}

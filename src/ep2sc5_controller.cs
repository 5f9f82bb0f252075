/*
 * Handles the fuse-box room. Its door and arrow load neighbouring scenes, and the first fuse-box
 * interaction shows a loot dialogue, then grants the "fuse" item and saves once that dialogue
 * completes. Until "pompaActivated" is set, each load starts the next panic replica.
 */
using UnityEngine;
using UnityEngine.Events;

public class ep2sc5_controller : MonoBehaviour
{
    public AudioSource yashik;
    public AudioSource fuse;
    public Dialogues fuseLoot;

    // Use this for initialization
    private void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.replicas.activateNextPanicReplica();
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        MYGameManager.instance.loadLevelName("ep2sc2");
    }

    public void ActivateArrow()
    {
        MYGameManager.instance.loadLevelName("ep2sc5_1");
    }

    public void ActivateFuseBox()
    {
        if (MYGameManager.instance.chekMissionState(4, false))
        {
        }
        // "fuseGetedBox" is set at once, so repeated clicks cannot loot the box twice.
        if (!MYGameManager.instance.chekStateForKey("fuseGetedBox"))
        {
            yashik.Play();
            MYGameManager.instance.setStateForKey("fuseGetedBox", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(fuseLoot);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
        }
    }

    private void afterDial()
    {
        // The item is granted only after the dialogue, followed by a save of the game data.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        MYGameManager.instance.inventory.pickInventoryItemSilence("fuse", false);
        fuse.Play();
        MYGameManager.instance.SaveGameData();
    }
}

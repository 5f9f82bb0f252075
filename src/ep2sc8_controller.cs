/*
 * Runs a single-room scene whose only exit returns to "ep2sc6_1"; activateMafon shows dialMafon on
 * the first call, recorded by "mafonSee", and dialMafonAction afterwards.
 */
using UnityEngine;
using UnityEngine.Events;

public class ep2sc8_controller : sceneControl
{
    public Dialogues dialMafon;
    public Dialogues dialMafonAction;

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        MYGameManager.instance.loadLevelName("ep2sc6_1");
    }

    public void activateMafon()
    {
        if (!MYGameManager.instance.chekStateForKey("mafonSee"))
        {
            MYGameManager.instance.setStateForKey("mafonSee", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialMafon);
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialMafonAction);
        }
    }

    public override void eventInvoked(string eventName)
    {
        // The "press" event replays dialMafon whatever "mafonSee" holds.
        if (eventName == "press")
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialMafon);
        }
    }
}

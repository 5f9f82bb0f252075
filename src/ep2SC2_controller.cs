/*
 * Controls a hub with four doors and a ladder gated by "pompaActivated". On the first visit Start
 * sets ep2sc2_autoDial and shows autoDial, then laderLocked. On later visits before pompaActivated
 * is set, it triggers the next panic replica instead.
 */
using TMPro;
using UnityEngine;
using Polyglot;
using UnityEngine.UI;

public class ep2sc2_Controller : sceneControl
{
    // Start is called before the first frame update
    void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("ep2sc2_autoDial"))
        {
            MYGameManager.instance.setStateForKey("ep2sc2_autoDial", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial);
            MYGameManager.instance.textManager.showDialogueWithDialogues(laderLocked);

        }
        else
        {
            if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
            {
                MYGameManager.instance.replicas.activateNextPanicReplica();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void activateLader()
    {
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(laderLocked);
        }
        else
        {
            laderSound.Play();
            MYGameManager.instance.loadLevelName("ep2sc6_1");
        }


    }

    /// <summary>
    /// Set by preActivateDoor and used by ActivateDoor, so preActivateDoor must run first for the
    /// door animation to play.
    /// </summary>
    simpleAnim animDoor;
    public void preActivateDoor(simpleAnim anim)
    {
        animDoor = anim;
    }

    public void ActivateDoor(int doorNumber)
    {
        string nextScene = string.Empty;
        switch (doorNumber)
        {
            case 0:
                nextScene = "ep2sc1";
                break;
            case 1:
                nextScene = "ep2sc4";
                break;
            case 2:
                nextScene = "ep2sc3";
                break;
            case 3:
                nextScene = "ep2sc5";
                break;
        }
        // The sound and door animation are started before the level load for the chosen door
        // number.
        doorSound.Play();
        animDoor.startAnimation();
        MYGameManager.instance.loadLevelName(nextScene);
    }

    public AudioSource laderLOCKED, laderSound, doorSound;
    public Dialogues autoDial, laderLocked;

}

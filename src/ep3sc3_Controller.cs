/*
 * Routes door clicks to level loads and gates door 2 behind a mini-game. Door 2 sets door2chek and
 * shows the locked dialogue until door2open is true. The lock event opens miniGameObject after 0.1
 * s. The public completeEvent and counterEvent close it: the first sets door2open and loads
 * ep3sc4_2, the second sets needReceipt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep3sc3_Controller : sceneControl
{

    public Dialogues doorLocked;

    public GameObject miniGameObject;
    /// <summary>
    /// Indexed at 0, 2 and 3, so the list needs at least four entries.
    /// </summary>
    public List<AudioSource> audios;

    public simpleAnim door2;

    // Start is called before the first frame update
    void Start()
    {

    }


    #region delegates
 

    /// <summary>
    /// Cases 0, 1 and 3 load a level directly; only case 2 checks a flag.
    /// </summary>
    public void ActivateDoor(int doorNumber)
    {
        switch (doorNumber)
        {
            case 0:
                MYGameManager.instance.loadLevelName("ep3sc2");
                break;
            case 1:
                MYGameManager.instance.loadLevelName("ep3sc4_1");
                audios[0].Play();
                break;
            case 2:
                MYGameManager.instance.setStateForKey("door2chek", true);
                // door2open is set by completeEvent and cleared by a later lock event.
                if (!MYGameManager.instance.chekStateForKey("door2open"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(doorLocked);
                }
                else
                {
                    door2.startAnimation();
                    audios[0].Play();
                    MYGameManager.instance.loadLevelName("ep3sc4_2");
                }

                break;
            case 3:
                MYGameManager.instance.loadLevelName("ep3sc4_3");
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

        if (eventName == "lock")
        {
            audios[3].Play();

            // When the door is already open, using the lock shows branch 3 and clears door2open,
            // so door 2 stays shut until the mini-game is won again.
            if (!MYGameManager.instance.chekStateForKey("door2open"))
            {
                
                StartCoroutine(openMimigame());
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorLocked, "3");
                MYGameManager.instance.setStateForKey("door2open", false);
            }
        }

        // Gives the same dialogue and needReceipt flag as counterEvent, without opening the
        // mini-game.
        if (eventName == "false_lock")
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorLocked, "1");
            MYGameManager.instance.setStateForKey("needReceipt", true);
        }

    }

    IEnumerator openMimigame()
    {

        // The 0.1 s wait puts the mini-game's appearance one short delay after the lock sound.
        yield return new WaitForSeconds(0.1f);
        miniGame();
    }

    void miniGame()
    {
        miniGameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the mini-game without opening the door, and sets needReceipt.
    /// </summary>
    public void counterEvent()
    {
        miniGameObject.SetActive(false);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorLocked, "1");
        MYGameManager.instance.setStateForKey("needReceipt", true);
    }

    /// <summary>
    /// Plays the success sound, closes the mini-game, sets door2open and loads ep3sc4_2 straight
    /// away.
    /// </summary>
    public void completeEvent()
    {

        audios[2].Play();
        miniGameObject.SetActive(false);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(doorLocked, "2");
        MYGameManager.instance.setStateForKey("door2open", true);
        MYGameManager.instance.loadLevelName("ep3sc4_2");
    }


}
#endregion

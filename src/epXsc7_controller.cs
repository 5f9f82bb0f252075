/*
 * Handles the clothing pickup and the door out of the room. Taking the clothes sets the persistent
 * reCloth flag, which the door check and the other scenes' starts read.
 */
using UnityEngine;

public class epXsc7_controller : MonoBehaviour
{
    public InteractionItem cloth;
    public InteractionItem dow_naked;
    public InteractionItem dow_santa;
    public Dialogues clothDial;

    public Dialogues afterAll;

    public AudioSource clothAU;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void dooor ()
    {
        // The afterAll dialogue plays only once and only after the clothes are taken. Both
        // branches request epXsc6, the first one right after the dialogue is shown.
        if (!MYGameManager.instance.chekStateForKey("afterAll") &&
            MYGameManager.instance.chekStateForKey("reCloth"))
        {
            MYGameManager.instance.setStateForKey("afterAll", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(afterAll);
            MYGameManager.instance.loadLevelName("epXsc6");
        } else
        {
            MYGameManager.instance.loadLevelName("epXsc6");
        }
    }

    public void clothesClick ()
    {
        cloth.ChangeActiveState(false);
        clothAU.Play();
        MYGameManager.instance.setStateForKey("reCloth", true);
        MYGameManager.instance.textManager.changeDoeAvatar();
        MYGameManager.instance.textManager.showDialogueWithDialogues(clothDial);

        // Swaps the naked figure for the santa one in this scene straight away; epXsc5 and epXsc6
        // make the same swap from the flag when they next start.
        dow_naked.ChangeActiveState(false);
        dow_santa.ChangeActiveState(true);
    }
}

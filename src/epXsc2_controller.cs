/*
 * Handles taps on three objects, gated by the persistent pointerChek flag that tapping object 2
 * sets. Until that flag is set, objects 0 and 1 only show the nonPoiter dialogue. After it is set,
 * object 0 loads epXsc3 and object 1 steps through the branches of a dialogue tree.
 */
using UnityEngine;

public class epXsc2_controller : MonoBehaviour
{
    public Dialogues pointer;
    public Dialogues nonPoiter;

    public Dialogues miniGameHerovaDoroga;
    /// <summary>
    /// Key of the next miniGameHerovaDoroga branch; Start resets it, so the cycle begins at 0 each
    /// time the scene starts.
    /// </summary>
    int counter;

    // Start is called before the first frame update
    void Start()
    {
        counter = 0;
    }



    public void touchObj(int code)
    {
        switch (code)
        {
            case (0):
            {
                    if (MYGameManager.instance.chekStateForKey("pointerChek"))
                    {
                            MYGameManager.instance.loadLevelName("epXsc3");
                    } else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(nonPoiter);
                    }
                break;
            }
            case (1):
            {
                    if (MYGameManager.instance.chekStateForKey("pointerChek"))
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(miniGameHerovaDoroga, counter.ToString());
                        counter++;

                        // Wraps after six branches: the keys run 0 through 5, and after key 5 is
                        // shown the counter goes to 6 and falls back to 0.
                        if (counter>5)
                        {
                            counter = 0;
                        }
                    }
                    else
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(nonPoiter);
                    }
                    break;
            }
            case (2):
            {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(pointer);
                    MYGameManager.instance.setStateForKey("pointerChek", true);
                    break;
            }
        }
    }
}

/*
 * Interactable that plays a sound and opens a branch of its own dialogue tree, chosen by the last
 * listed game-state key that is set; using an item on it only shows the mix error message.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractDialStates : InteractionItemBase
{

    public bool AudioSeted;
    private AudioSource audioSource;

    private Dialogues selfDial;

    public List<string> statesKeys;

    // Use this for initialization
    private void Start()
    {
        selfDial = GetComponent<Dialogues>();
        if (AudioSeted)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }

    public override bool Activate()
    {
        if (AudioSeted)
        {
            audioSource.Play();
        }
        else
        {
            MYGameManager.instance.audioManager.playObserve();
        }

        // Scans from the end so later keys take priority. With keys [a, b, c] and both b and c
        // set, it picks c at index 2 and opens branch "3"; when no key is set it opens branch "0".
        for (int i = statesKeys.Count - 1; i >= 0; i--)
        {
            if (MYGameManager.instance.chekStateForKey(statesKeys[i]))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(selfDial, (i + 1).ToString());
                return true;
            }
        }



        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(selfDial, "0");

        return false;
    }

    public override bool InteractWithItem(DragAndDropItem item)
    {
        MYGameManager.instance.textManager.ShowErrorMixMessage();
        return false;
    }

}

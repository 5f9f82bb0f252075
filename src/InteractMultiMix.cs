/*
 * Interactable that accepts several item kinds: each MixState pairs a mask with the mixer key run
 * when an item with that mask is dropped on it. Activating plays a sound and raises Observe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One accepted item mask and the mixer key it triggers.
/// </summary>
[Serializable]
public class MixState
{
    public int InteractMask;
    public string mixerKey;
}

public class InteractMultiMix : InteractionItemBase
{
    public bool AudioSeted;
    private AudioSource audioSource;

    public UnityEvent Observe;

    public List<MixState> InteractMasks; 

    // Use this for initialization
    void Start()
    {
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
        Observe.Invoke();

        return false;
    }
    public override bool InteractWithItem(DragAndDropItem item)
    {
        // List order decides: the first entry whose mask equals the item's mask wins, and no match
        // shows the mix error message.
        for (int i = 0; i < InteractMasks.Count; i++)
        {
            MixState currentMask = InteractMasks[i];

            if ((1 << currentMask.InteractMask & 1 << item.InteractMask) != 0)
            {
                MYGameManager.instance.mixobjectWithKey(currentMask.mixerKey);
             

                return true;

            }
        }
        MYGameManager.instance.textManager.ShowErrorMixMessage();
        return false;
    }

}

/*
 * Interactable whose response depends on the highest-indexed HardState whose key is set in the
 * game manager. Activate opens that state's dialogue branch and may fire its event now, after the
 * dialogue completes, or instead of the dialogue. InteractWithItem lets only that state decide
 * whether a dragged item mixes. eventAfetDial and the DialogShowComplete listener carry a deferred
 * event from Activate to the end of the dialogue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Per-state settings edited in the Inspector: eventSeted enables InteractEvent, eventOnly skips
/// the dialogue, and eventAfterDial defers the event until the dialogue finishes.
/// </summary>
[Serializable]
public class HardState
{
    public string stateKey;
    public bool eventSeted;
    public bool eventOnly;
    public bool eventAfterDial;
    public UnityEvent InteractEvent;
    public int InteractMask;
    public string mixerKey;
    public string discriptionKey;
}

public class InteractDialStatesHard : InteractionItemBase
{

    public bool AudioSeted;
    private AudioSource audioSource;

    private Dialogues selfDial;

    public List<HardState> statesHard;
    private UnityEvent eventAfetDial;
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
        Debug.Log("hard active");

        if (AudioSeted)
        {
            Debug.Log("hard play");
            audioSource.Play();
        }
        else
        {
            MYGameManager.instance.audioManager.playObserve();
        }

        for (int i = statesHard.Count - 1; i >= 0; i--)
        {
            HardState cState = statesHard[i];
            if (MYGameManager.instance.chekStateForKey(cState.stateKey))
            {
                // With eventOnly the dialogue is not shown at all, and the method still returns
                // true.
                if (cState.eventSeted && cState.eventOnly)
                {
                    cState.InteractEvent.Invoke();
                }
                else
                {
                    
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(selfDial, (i + 1).ToString());
                    if (cState.eventSeted)
                    {
                        if (cState.eventAfterDial)
                        {
                            eventAfetDial = cState.InteractEvent;
                            // acrivateEventAfterDial runs when the text manager reports that the
                            // dialogue is complete.
                            MYGameManager.instance.textManager.DialogShowComplete.AddListener(acrivateEventAfterDial);
                        }
                        else
                        {
                            cState.InteractEvent.Invoke();
                        }
                    }
                }

                return true;
            }
        }



        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(selfDial, "0");

        return false;
    }
    private void acrivateEventAfterDial()
    {
        // Unsubscribes before invoking so the stored event fires once per deferral.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(acrivateEventAfterDial);
        eventAfetDial.Invoke();
    }

    public override bool InteractWithItem(DragAndDropItem item)
    {
        for (int i = statesHard.Count - 1; i >= 0; i--)
        {
            HardState cState = statesHard[i];
            if (MYGameManager.instance.chekStateForKey(cState.stateKey))
            {
                // (1 << a) & (1 << b) is nonzero only when both masks are the same bit index: 3
                // and 3 give 8, while 3 and 4 give 0. An empty mixerKey refuses every item.
                if (cState.mixerKey.Length > 0 && (1 << cState.InteractMask & 1 << item.InteractMask) != 0)
                {

                    MYGameManager.instance.mixobjectWithKey(cState.mixerKey);


                    return true;

                }

                // Only the highest set state is considered; a refusal there does not fall back to
                // lower states.
                MYGameManager.instance.textManager.ShowErrorMixMessage();
                return false;

            }
        }
        MYGameManager.instance.textManager.ShowErrorMixMessage();
        return false;
    }

}

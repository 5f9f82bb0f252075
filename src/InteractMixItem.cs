/*
 * Variant of InteractionItem that ignores itemType: activating fires the event and/or shows
 * dialogue branch "0" with a sound, and any item with a matching mask is mixed.
 */
using UnityEngine;

public class InteractMixItem : InteractionItem {

	// Use this for initialization
	void Start () {
        if (SoundSeted)
        {
            audioSource = GetComponent<AudioSource>();
        }

    }

    public override bool Activate()
    {
        if (EventSeted)
        {
            InteractEvent.Invoke();
            if (SoundSeted)
            {
                audioSource.Play();
            }
            else
            {
                MYGameManager.instance.audioManager.playObserve();
            }
        }

        // Event and dialogue are independent, so an object with both flags set runs both blocks,
        // each with its own sound.
        if (DialogSetted)
        {
            if (SoundSeted)
            {
                audioSource.Play();
            }
            else
            {
                MYGameManager.instance.audioManager.playObserve();
            }
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(GetComponent<Dialogues>(), "0");
        }

        return false;
    }
    public override bool InteractWithItem(DragAndDropItem item)
    {


        if ((1 << InteractMask & 1 << item.InteractMask) != 0)
        {
            // Both keys can be mixed: the dragged item's key first, then this object's own key if
            // it has one. With no own key and an event set, the event runs instead and the method
            // returns true without vibrating.
            if (!string.IsNullOrEmpty(item.mixerKey))
            {
                MYGameManager.instance.mixobjectWithKey(item.mixerKey);
            }
            if (mixerKey.Length == 0)
            {
                if (EventSeted)
                {
                    InteractEvent.Invoke();
                    return true;
                }
            }
            else
            {
                MYGameManager.instance.mixobjectWithKey(mixerKey);
            }

            MYGameManager.instance.vibrate();

        }
        else
        {
            Debug.Log(this.name);
            MYGameManager.instance.textManager.ShowErrorMixMessage();
        }
        return false;
    }

}

/*
 * Clickable scene item whose itemType picks the behaviour: Touchable fires its event, Pickable
 * moves into the inventory and hides itself, and Mixable accepts dragged items by mask. Activate
 * ends in a shared tail that plays the sound and lets the base show dialogue branch "0".
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractionItem : InteractionItemBase {
    public enum InteractionItemType
    {
        Pickable,
        Touchable,
        Mixable
    }

    bool _picked = false;

    public string discriptionKey;
    public int InteractMask;

    [HideInInspector]
    public AudioSource audioSource;
    public bool SoundSeted;


    public bool EventSeted;
    public UnityEvent InteractEvent;

    public string mixerKey;
    public string namePickItem;
    public InteractionItemType itemType = InteractionItemType.Touchable;
    /// <summary>
    /// Caches the AudioSource only when SoundSeted is on; with it off, sounds go through the audio
    /// manager instead.
    /// </summary>
    public virtual void Awake()
    {
        if (SoundSeted)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public override bool InteractWithItem(DragAndDropItem item)
    {
        if (itemType == InteractionItemType.Mixable)
        {
            // Masks match only when equal; for example, 2 and 2 give 4 & 4. A non-Mixable item
            // refuses every drop with the error message.
            if ((1 << InteractMask & 1 << item.InteractMask) != 0)
            {

                if (!string.IsNullOrEmpty(item.mixerKey))
                {
                    MYGameManager.instance.mixobjectWithKey(item.mixerKey);
                }
                // Without an own key, an event replaces the mix and returns true; otherwise the
                // own key is mixed as well and the device vibrates.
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
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
        }
        else
        {
            MYGameManager.instance.textManager.ShowErrorMixMessage();
            return false;
        }
        return false;
    }

    public override bool LookAt()
    {
        return base.LookAt();
    }
    public override bool Activate()
    {
        switch (itemType)
        {
            case InteractionItemType.Touchable:
            {
                // A touchable item with an event returns true here, so it skips the shared tail
                // and the base dialogue.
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
                    return true;
                }
                break;
            }
            case InteractionItemType.Pickable:
            {
                // A full bar refuses the pick, and the object stays.
                if (MYGameManager.instance.inventory.pickInventoryItemSilence(namePickItem, false))
                {
                    ChangeActiveState(false);
                }
                break;
            }
        }
        // Reached by touchables without an event and by pickables, whether or not the pick
        // succeeded.
        if (SoundSeted)
        {
            audioSource.Play();
        }
        else
        {
            MYGameManager.instance.audioManager.playObserve();
        }
        // Base Activate shows dialogue branch "0" when DialogSetted is on and a Dialogues
        // component exists; returning false then lets Interact call LookAt.
        base.Activate();

        return false;
    }

    public virtual Vector3 PositionForPick()
    {
        return gameObject.transform.position;
    }

    //Interact is called when player just clicked on item
    public bool Interact()
    {
        return base.Interact();
    }

    /// <summary>
    /// //смени включенность предмета и запиши значение в ключ
    /// </summary>
    /// <param name="state"></param>
    public void ChangeActiveState(bool state)
    {
        // The base records gameObject.activeInHierarchy under the object's name, so under an
        // inactive parent it stores false even when state is true.
        base.ChangeActiveState(state);
    }
}

/*
 * Door that opens when an item with the matching mask and mixer key is used on it. It keeps its
 * open flag in the game manager's stateKeys under the scene name plus nameDoor, and Start reads
 * that flag back.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractHardMixDoor : InteractionItemBase {

    public bool SoundSeted;
    public AudioSource trueMix;

    public string mixerKey;
    public int InteractMask;
    public string nameDoor;
    private string key;

    public Dialogues errorMixMessage;
    public Dialogues openDialog;

    public bool Opened;

    public bool EventSeted;
    public UnityEvent InteractEvent;
    public UnityEvent ObserveEvent;

    public MyStringEvent FalseInteract;


    void Start () {
        key = MYGameManager.instance.loadedSceneName() + nameDoor;
        chekOpened();
    }

    /// <summary>
    /// Restores the saved flag, or registers the Inspector value of Opened as the initial one when
    /// the key is new.
    /// </summary>
    void chekOpened()
    {
        if (MYGameManager.instance.stateKeys.ContainsKey(key))
        {
            Opened = MYGameManager.instance.stateKeys[key];
        }
        else
        {
            MYGameManager.instance.stateKeys.Add(key, Opened);
        }
    }
    void openDoor()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(openDialog);
        Opened = true;
        MYGameManager.instance.setStateForKey(key, true);
    }

    public override bool Activate()
    {

        // Activate always returns false, so the base Interact goes on to LookAt.
        if (Opened)
        {
            if (EventSeted) {
                InteractEvent.Invoke();
            }
        } else
        {
            ObserveEvent.Invoke();
        }
        return false;
    }

    public override bool InteractWithItem(DragAndDropItem item)
    {
        // Masks match only for equal values. A matching mask with the wrong key passes the item's
        // key to FalseInteract, and both matching-mask cases vibrate.
        if ((1 << InteractMask & 1 << item.InteractMask) != 0)
        {
            if (item.mixerKey == mixerKey)
            {
                if (SoundSeted)
                {
                    trueMix.Play();
                }
                MYGameManager.instance.mixobjectWithKey(item.mixerKey);
                openDoor();
            } else
            {
                FalseInteract.Invoke(item.mixerKey);
            }
            MYGameManager.instance.vibrate();
        }
        else
        {
            MYGameManager.instance.textManager.ShowErrorMixMessage();
        }
        return false;
    }
}

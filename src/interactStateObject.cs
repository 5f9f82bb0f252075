/*
 * Clickable object that steps through a list of states, each with a sprite and an optional sound,
 * animation, dialogue and pickup. Start restores the saved index from the game manager's
 * intStateObjects, keyed by parent name plus object name, and shows that state's sprite. Activate
 * runs the current state as a coroutine, then nextState advances by the chosen Type and saves the
 * new index under the same key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One state: its sprite, the dialogue branch to open, whether to play the animation and sound, and
/// an inventory item to pick up.
/// </summary>
[Serializable]
public class interactObjectSateClass
{
    public Sprite icon;
    public string dialogName;
    public bool animate;
    public bool sounded;
    public string pickItemName;

    public void printInfo()
    {
        Debug.Log("dial:" + dialogName + " anim:" + animate);
    }
}

public class InteractStateObject : InteractionItemBase
{
    public enum InteractionStateObjectType
    {
        Simple,
        Looped,
        Revers
    }
    /// <summary>
    /// When set, going past the last state deactivates the object and records that under its name,
    /// while the index still wraps by Type.
    /// </summary>
    public bool disableEnd;

    [Tooltip("OPtion. S 0-n; L n+1=0; R n+1 = n-1")]
    public InteractionStateObjectType Type = InteractionStateObjectType.Simple;
    public List<interactObjectSateClass> states;
    /// <summary>
    /// Seconds the screen is held busy while the state animation plays.
    /// </summary>
    public float waittime = 0.9f;

    private int currentState;
    private Animator myAnimator;
    private Dialogues dial;
    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {

        audioSource = GetComponent<AudioSource>();
        myAnimator = GetComponent<Animator>();
        if (myAnimator == null)
        {
            Debug.Log("animator component NULL");
        }
        // Without a Dialogues component the flag is cleared, so interactAnimate skips the
        // dialogue.
        if (DialogSetted)
        {
            dial = GetComponent<Dialogues>();
            if (dial == null)
            {
                DialogSetted = false;
            }
        }
        // The key needs a parent, and the saved index must lie inside states, since it is used
        // directly as an index.
        string keyForObject = transform.parent.name + "." + name;
        if (MYGameManager.instance.intStateObjects.ContainsKey(keyForObject))
        {
            currentState = MYGameManager.instance.intStateObjects[keyForObject];
        }
        else
        {
            currentState = 0;
        }
        interactObjectSateClass currentSt = states[currentState];
        if (currentSt.icon != null)
        {
            GetComponent<SpriteRenderer>().sprite = currentSt.icon;
        }
        else
        {
            Debug.Log("currentSt.icon=NULL");
        }


    }

    void Update()
    {

    }
    void Awake()
    {

    }

    void OnEnable()
    {

    }
    private void setStateObject(int state)
    {
        string keyForObject = transform.parent.name + "." + name;
        // Writes currentState rather than the argument; the only caller passes the same value.
        if (MYGameManager.instance.intStateObjects.ContainsKey(keyForObject))
        {
            MYGameManager.instance.intStateObjects[keyForObject] = currentState;
        }
        else
        {
            MYGameManager.instance.intStateObjects.Add(keyForObject, currentState);
        }
    }

    /// <summary>
    /// With 3 states (0..2), stepping past 2 gives: Simple stays at 2, Looped returns to 0, and
    /// Revers goes to 1, so it then alternates between 1 and 2. A single-state Revers stays at 0.
    /// </summary>
    private void nextState()
    {
        currentState++;
        if (currentState >= states.Count)
        {
            if (disableEnd)
            {
                ChangeActiveState(false);
            }

            switch (Type)
            {
                case InteractionStateObjectType.Simple:
                    {

                        currentState = states.Count - 1;
                        break;
                    }
                case InteractionStateObjectType.Looped:
                    {

                        currentState = 0;
                        break;
                    }
                case InteractionStateObjectType.Revers:
                    {

                        if (states.Count > 1)
                        {
                            currentState = states.Count - 2;
                        }
                        else
                        {
                            currentState = states.Count - 1;
                        }
                        break;
                    }
            }
        }
        setStateObject(currentState);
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
        base.ChangeActiveState(state);
    }
    public override bool LookAt()
    {
        return base.LookAt();
    }
    public override bool Activate()
    {
        interactObjectSateClass currentSt = states[currentState];
        if (currentSt == null)
        {
            Debug.LogWarning("!!! interactObjectSateClass is NULL");

        }
        else
        {
            currentSt.printInfo();
            // The work runs as a coroutine so the animation wait does not block; Activate returns
            // false at once.
            StartCoroutine(interactAnimate(currentSt));
        }

        return false;
    }
    private IEnumerator interactAnimate(interactObjectSateClass currentSt)
    {
        if (currentSt.sounded)
        {
            audioSource.Play();
        }
        if (myAnimator != null)
        {
            if (currentSt.animate)
            {


                myAnimator.enabled = true;
                // screenIsFree is cleared for waittime, then set again; the sprite only changes
                // after the wait.
                MYGameManager.instance.screenIsFree = false;
                myAnimator.SetBool("boolState", true);
                yield return new WaitForSeconds(waittime); //wait for the animation complete
                MYGameManager.instance.screenIsFree = true;
            }
            else
            {
                myAnimator.enabled = false;
            }
        }
        if (!string.IsNullOrEmpty(currentSt.pickItemName))
        {
            MYGameManager.instance.inventory.pickInventoryItemSilence(currentSt.pickItemName, false);
        }
        if (DialogSetted && !string.IsNullOrEmpty(currentSt.dialogName))
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,currentSt.dialogName);
        }
        // The state advances after the pickup and dialogue, so the sprite set below belongs to the
        // next state.
        nextState();
        currentSt = states[currentState];
        GetComponent<SpriteRenderer>().sprite = currentSt.icon;
        yield return null;
    }
}

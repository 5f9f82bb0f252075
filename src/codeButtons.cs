/*
 * A toggle button that flips its own state and its linked buttons' states on click. It shows the
 * state through a parent Animator's "state" bool, plays the "Click" effect and raises butonTaped.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class codeButtons : MonoBehaviour
{

    private Animator animator;
    private Color activeColor;
    private Color passiveColor;
    private Image avatar;
    public UnityEvent butonTaped = new UnityEvent();

    public bool state;
    public List<codeButtons> buttons;
    // Use this for initialization
    void Start()
    {
        // Setup runs only while avatar is unset.
        if (avatar == null)
        {
            animator = GetComponentInParent<Animator>();


            GetComponent<Button>().onClick.AddListener(() => {
                activate();
            });

            activeColor = new Color(0.3254902f, 1, 0.5058824f, 1);
            passiveColor = new Color(0.9607843f, 0.16078432f, 0.1882353f, 1);
            avatar = GetComponent<Image>();
            changeAvatar();
        }
    }


    /// <summary>
    /// Re-applies the state to the animator on each later enable; the avatar check skips the first
    /// enable, which comes before Start.
    /// </summary>
    void OnEnable()
    {
        if (avatar != null)
        {
            changeAvatar();
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void activate()
    {
        MYGameManager.instance.audioManager.playSoundWithName("Click");
        changeState();

        foreach (var buttt in buttons)
        {
            buttt.changeState();
        }
        butonTaped.Invoke();
    }

    public void changeState()
    {
        // While flagToExecute is false, no state changes, though activate still plays the sound
        // and raises the event.
        if (!MYGameManager.instance.flagToExecute) return;
        state = !state;
        changeAvatar();
    }

    /// <summary>
    /// The animator bool is the inverse of state.
    /// </summary>
    private void changeAvatar()
    {
        if (state)
        {
                animator.SetBool("state", false);
        }
        else
        {
                animator.SetBool("state", true);
        }
    }

}

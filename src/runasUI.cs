using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Audio;

/// <summary>
/// Rune buttons. Each tap blocks input for 0.3 s while its highlight shows.
/// </summary>
public class runasUI : MonoBehaviour
{
    //list of buttons
    public List<Image> buttons;
    //lit of highlight
    public List<GameObject> blink;
    //state lock
    public bool locked;

    /// <summary>
    /// onInvoke when button is taped
    /// </summary>
    /// <param name="cod">object index</param>
    public void buttonTap(int cod) {
        interacEnabled(false);
        blink[cod].SetActive(true);
        StartCoroutine(enableAfterPause(cod));
    }

    /// <summary>
    /// enable state after pause
    /// </summary>
    /// <param name="cod"></param>
    /// <returns></returns>
    IEnumerator enableAfterPause(int cod)
    {
        yield return new WaitForSeconds(0.3f);
        // When the puzzle has locked the interface during the pause, input stays off, and only
        // lockInterface(false) turns it back on.
        if (!locked)
            interacEnabled(true);
        blink[cod].SetActive(false);
    }
    void interacEnabled(bool enabledInter)
    {
        foreach(Image im in buttons)
        {
            im.raycastTarget = enabledInter;
        }
    }

    public void lockInterface(bool isLOck)
    {
        locked = isLOck;
        interacEnabled(!locked);
    }

}

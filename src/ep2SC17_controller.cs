/*
 * Runs the scene that ends the episode. Clicking the boat shows onBoard. With cassaGeted set, the
 * completion of that dialogue animates the boat and shows onBoard2 after 0.7 s, then loads
 * ep2sc_final. Without cassaGeted, the cassa dialogue follows instead.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Polyglot;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ep2sc17_controller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void arrowClick()
    {
        MYGameManager.instance.loadLevelName("ep2sc16");
    }

    public void lodkaClick()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(onBoard);
        if (MYGameManager.instance.chekStateForKey("cassaGeted"))
        {
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(lodkaCCLick);     
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(cassa);
        }
    }
    void lodkaCCLick()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(lodkaCCLick);
        lodkaAnimator.SetBool("act", true);
        // The 0.7 s wait gives the boat animation time to start before onBoard2 appears.
        StartCoroutine(startMiniGame());
    }
    IEnumerator startMiniGame()
    {
        yield return new WaitForSeconds(0.7f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(onBoard2);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterDial);
        yield return null;
    }
    void afterDial()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterDial);
        // Passes the text localized under "ep2sc18_text_descript" along with the final scene name.
        MYGameManager.instance.loadLevelName("ep2sc_final", Localization.Get("ep2sc18_text_descript"));
    }

    public Animator lodkaAnimator;
    public Dialogues onBoard, onBoard2,cassa;
}

/*
 * Plays a scripted sequence chained through dialogue completion events. Shortly after load it
 * shows the medium's dialogue branch "0". When that dialogue completes, startSuperAction runs a
 * timed root animation and then the ghost's branch "1", and when that completes, dialogCompleted
 * loads ep1sc8. Each listener removes itself first, so one dialogue end advances the sequence by
 * only one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep1sc5FINAL_Controller : sceneControl
{
    public Animator RootAnimator;
    public GameObject ghost;
    public Animator mediumAnimator;
    public Dialogues dial;

    string mediumCLick="e1s5f_med";
    string ghostStr="e1s5f_ghost";


    void Start()
    {
        string scName = "ep1sc_final";

        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }
        
        StartCoroutine(startAction());
    }


    IEnumerator startAction()
    {
        yield return new WaitForSeconds(0.9f);
        mediumclick();
        // The listener is added after the dialogue is started. If mediumCLick was already set, no
        // dialogue opens here, and the sequence waits for the next dialogue completion instead.
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
    }


    void startSuperAction()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
        StartCoroutine(startRootAnimation());
    }

    void dialogCompleted()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(dialogCompleted);
        MYGameManager.instance.loadLevelName("ep1sc8");
    }


    /// <summary>
    /// Waits 0.9 s, sets "state" to 1, sets it to 2 after another 2.9 s, and shows the ghost
    /// dialogue 2.9 s later: 0.9 + 2.9 + 2.9 = 6.7 s after the first dialogue closes.
    /// </summary>
    IEnumerator startRootAnimation()
    {
        yield return new WaitForSeconds(0.9f);
        RootAnimator.SetInteger("state",1);
        yield return new WaitForSeconds(2.9f);
        RootAnimator.SetInteger("state",2);
        yield return new WaitForSeconds(2.9f);
        ghostClick();
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(dialogCompleted);
    }


    void Update()
    {
        
    }

    /// <summary>
    /// Leaves only after the medium's dialogue has been started once.
    /// </summary>
    public void doorClicked()
    {
        if(MYGameManager.instance.chekStateForKey(mediumCLick))
        {
            MYGameManager.instance.loadLevelName("ep1sc8");
        }
    }


    public void mediumclick()
    {
        if(!MYGameManager.instance.chekStateForKey(mediumCLick))
        {
            MYGameManager.instance.setStateForKey(mediumCLick,true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"0");
        }
    }

    public void jurnalist()
    {
    }

    public void client()
    {
    }

    public void hero()
    {
    }


    public void ghostClick()
    {
        if(!MYGameManager.instance.chekStateForKey(ghostStr))
        {
            MYGameManager.instance.setStateForKey(ghostStr,true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"1");
        }
    }

    public override void eventInvoked(string eventName)
    {
        if(eventName=="showGhost")
        {
            
        }

        if(eventName=="mediumPanic")
        {
            mediumAnimator.SetBool("panic",true);
        }
    }
    public void OnEnable()
    {
        
        base.OnEnable();
    }

    private void OnDisable()
    {

        base.OnDisable();
    }


}

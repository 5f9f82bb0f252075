/*
 * Controls a scene with three doors leading to ep1sc4, ep1sc7_1 and ep1sc5. The second door opens
 * only once the ep1sc5_hole flag is set; otherwise it shows dialogue branch "0". On the first
 * visit, tracked by the inhome flag, branch "1" plays after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ep1sc6_Controller : sceneControl
{
    public simpleAnim animD_1;
    public simpleAnim animD_2;
    public simpleAnim animD_3;
    public Dialogues dial;


    void Start()
    {
        string scName = "ep1sc6";

        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }

        // inhome is set before the coroutine starts, so the opening dialogue is not repeated even
        // if the scene is left before the 0.9 second wait ends.
        if(!MYGameManager.instance.chekStateForKey("inhome"))
        {
            MYGameManager.instance.setStateForKey("inhome",true);
            StartCoroutine(startAction());
        }
    }


    IEnumerator startAction()
    {
        yield return new WaitForSeconds(0.9f);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"1");

    }

    public void doorClick_1()
    {
        animD_1.startAnimation();
        MYGameManager.instance.audioManager.playSoundWithName("Door");
        MYGameManager.instance.loadLevelName("ep1sc4");
    }

    /// <summary>
    /// ep1sc5_hole is set by the ep1sc5 scene's event handler.
    /// </summary>
    public void doorClick_2()
    {
        if(!MYGameManager.instance.chekStateForKey("ep1sc5_hole"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"0");
        }
        else
        {
            MYGameManager.instance.audioManager.playSoundWithName("Door");
            animD_2.startAnimation();
            MYGameManager.instance.loadLevelName("ep1sc7_1");
        }
    }

    public void doorClick_3()
    {
        animD_3.startAnimation();
        MYGameManager.instance.audioManager.playSoundWithName("Door");
        MYGameManager.instance.loadLevelName("ep1sc5");
    }



    public override void eventInvoked(string eventName)
    {
        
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

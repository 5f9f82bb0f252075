/*
 * Handles a scene whose door leads to ep1sc6 and which records the ep1sc5_hole event as a
 * persistent flag; ep1sc6 checks that flag before opening its second door.
 */
using System.Collections.Generic;
using UnityEngine;

public class ep1sc5_Controller : sceneControl
{
    public simpleAnim animator;

    string paperPicked="paperPicked";
    string jukeClick="jukeClick";
    string callPaper="callPaper";


    void Start()
    {
        string scName = "ep1sc5";

        // Reports scene_load only on the first load on this device, tracked by a PlayerPrefs key
        // named after the scene.
        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
        
    }


    public void doorClicked()
    {
        
        MYGameManager.instance.audioManager.playSoundWithName("Door");
        animator.startAnimation();
        MYGameManager.instance.loadLevelName("ep1sc6");
    }


    public override void eventInvoked(string eventName)
    {
        if(eventName=="ep1sc5_hole")
        {
            // The check skips setting a flag that is already true.
            if(!MYGameManager.instance.chekStateForKey("ep1sc5_hole"))
            {
                MYGameManager.instance.setStateForKey("ep1sc5_hole",true);
            }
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

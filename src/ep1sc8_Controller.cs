/*
 * Ends episode one: after a short delay it shows a dialogue whose dialoged event sets a flag that
 * unlocks the taxi. Clicking the taxi then plays its sound, sets completed and returns to the main
 * menu; before the flag is set, clicks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ep1sc8_Controller : sceneControl
{

    public Dialogues dial;

    string dialog="dialoged";


    void Start()
    {
        string scName = "ep1sc8";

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
        MYGameManager.instance.textManager.showDialogueWithDialogues(dial);
    }

    void Update()
    {
        
    }


    public void taxiClicked()
    {
        // dialog holds the key "dialoged", which serves as both the event name and the state flag.
        if(MYGameManager.instance.chekStateForKey(dialog))
        {
            MYGameManager.instance.audioManager.playSoundWithName("Taxi drive");
            MYGameManager.instance.setStateForKey("completed",true);
            MYGameManager.instance.backToMain();
        }

    }


    public override void eventInvoked(string eventName)
    {
        if(eventName==dialog)
        {
            if(!MYGameManager.instance.chekStateForKey(dialog))
            {
                MYGameManager.instance.setStateForKey(dialog,true);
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

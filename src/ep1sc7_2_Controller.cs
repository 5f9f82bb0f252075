/*
 * Runs the projector room. The proektorBook event removes the book from the inventory and shows it
 * on the projector. The proektorMix event then, only once, sets e1s7_proector, plays the chalk
 * sound, shows branch "3" and silently adds the book back to the inventory. With e1s7_proector
 * set, the projector animation and dark aura are restored on load, and the door leads to
 * ep1sc5_final instead of back to ep1sc7_1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ep1sc7_2_Controller : sceneControl
{
    public InteractionItem Book;
    public GameObject darkAura;
    public AudioSource chalkaudio;
    public Dialogues dial;
    public Animator proectorAnim;





    string e1s7_2dialog="e1s7_2dialog";
    string e1s7_proector="e1s7_proector";
    string proektorMix="proektorMix";
    string proector="proector";
    

    void Start()
    {
        string scName = "ep1sc7_2";

        if (PlayerPrefs.GetInt(scName, 0) == 0)
        {
            PlayerPrefs.SetInt(scName, 1);
            
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("scene_load", scName);
            AppsFlyer.setAdditionalData(eventValue);
            PlayerPrefs.Save();
        }

        // The intro dialogue branch "0" plays only on the first entry into this scene.
        if(!MYGameManager.instance.chekStateForKey(e1s7_2dialog))
        {
            MYGameManager.instance.setStateForKey(e1s7_2dialog,true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"0");
        }

        // Restores the projector's activated look when the scene is reloaded after e1s7_proector
        // was set.
        if(MYGameManager.instance.chekStateForKey(e1s7_proector))
        {
            proectorAnim.SetBool("boolState",true);
            darkAura.SetActive(true);
        }
    }
    
    public void doorClicked()
    {
        if(!MYGameManager.instance.chekStateForKey(e1s7_proector))
         {   
            MYGameManager.instance.audioManager.playSoundWithName("Door");
            MYGameManager.instance.loadLevelName("ep1sc7_1");
         }
         else
         {
            MYGameManager.instance.audioManager.playSoundWithName("Door");
            // The loading text is fetched from the Polyglot localization table under the given
            // key.
            MYGameManager.instance.loadLevelName("ep1sc5_final",text_descript:Polyglot.Localization.Get("ep1sc5Final_text_descript"));
         }
    }

    public void proectorClicked()
    {

    }

    public void jurnalist()
    {
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"2");
    }


    public override void eventInvoked(string eventName)
    {
        // The proector event turns on the projector visuals and loads ep1sc5_final at once,
        // without checking or setting any flag.
        if(eventName==proector)
        {
            proectorAnim.SetBool("boolState",true);
            darkAura.SetActive(true);

            MYGameManager.instance.loadLevelName("ep1sc5_final",
                text_descript:Polyglot.Localization.Get("ep1sc5Final_text_descript"));
        }

        if(eventName=="proektorBook")
        {
             if(!MYGameManager.instance.chekStateForKey("proektorBook"))
             {
                 MYGameManager.instance.setStateForKey("proektorBook",true);
                 // The book leaves the inventory and appears as the scene's Book item in the same
                 // step.
                 MYGameManager.instance.inventory.removeItemForName("book");
                 Book.ChangeActiveState(true);
                 MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"4");
             }
        }

        if(eventName==proektorMix)
        {
            // Without the book placed, proektorMix only shows branch "5"; with it, the inner check
            // keeps the sequence from running twice.
            if(MYGameManager.instance.chekStateForKey("proektorBook"))
            {
                if(!MYGameManager.instance.chekStateForKey(e1s7_proector))
                {   
                    chalkaudio.Play();
                    MYGameManager.instance.setStateForKey(e1s7_proector,true);
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"3");
                    MYGameManager.instance.inventory.pickInventoryItemSilence("book",true);
                    Book.ChangeActiveState(false);
                }
            }
            else
            {
                 MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial,"5");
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

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows branch 0 of the tutorial dialogue at start and branch 1 when the door is clicked. A
/// dialogScip event loads tutsc2. The first load on a device sends scene_load tut1 to AppsFlyer,
/// and the tut1 PlayerPrefs key records that it was sent.
/// </summary>
public class tut_1controller : sceneControl
{
    public Dialogues dial;

	public void doorClicked ()
	{
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial, "1");
	}
    // Start is called before the first frame update
    void Start()
    {
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial, "0");

        string sceneName = "tut1";

        if (PlayerPrefs.GetInt(sceneName, 0) == 0)
        {
            PlayerPrefs.SetInt(sceneName, 1);
            var dict = new Dictionary<string, string>();
            dict.Add("scene_load", sceneName);
            AppsFlyer.setAdditionalData(dict);
            PlayerPrefs.Save();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public override void eventInvoked(string eventName)
    {
        // Skipping the dialogue is the only event handled; any other name is ignored.
        if (eventName == "dialogScip")
        {
            MYGameManager.instance.loadLevelName("tutsc2");
        }
    }


    public void OnEnable()
    {
        // Subscribe to reused event.
        base.OnEnable();
    }

    private void OnDisable()
    {
        base.OnDisable();
    }
}

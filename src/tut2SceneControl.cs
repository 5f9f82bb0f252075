using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the second tutorial scene, where dialogue events unlock items and objects that taps then
/// collect. eventInvoked turns event names into state flags, inventory changes and dialogue
/// branches. capTouched, coockiesTouched and chairTouched act only once their matching flag is set.
/// Giving cookies to the parrot ends the chain: when its dialogue finishes, afterLast starts
/// episode ep1.
/// </summary>
public class tut2SceneControl : sceneControl
{
	/// <summary>
	/// Two-step chair state: the first tap shows dial1 branch 3, and the second shows branch 4 and
	/// clears the chair flag so later taps do nothing.
	/// </summary>
	bool chair_switch;

	public Dialogues dial1;
	public Dialogues dial2;
	public Dialogues dial3;
	public Dialogues parrot;

	public InteractionItem hangerEmpty;
	public InteractionItem hangerFull;

	public InteractionItem coalInCoat;
	public InteractionItem coalSimple;

	public InteractionItem capTee;


	public void capTouched ()
	{
		if (MYGameManager.instance.chekStateForKey("cap"))
		{
			capTee.ChangeActiveState(false);
			MYGameManager.instance.inventory.pickInventoryItemSilence("cap_tee", false);
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial2, "0");
		}
	}

	public void coockiesTouched()
	{
		if (MYGameManager.instance.chekStateForKey("coockies"))
		{
			MYGameManager.instance.inventory.pickInventoryItemSilence("cookies", false);
			// Clearing the flag makes a second tap do nothing, so the cookies are picked up once
			// per unlock.
			MYGameManager.instance.setStateForKey("coockies", false);
		}
	}

	public void chairTouched ()
	{
		if (MYGameManager.instance.chekStateForKey("chair"))
		{
			if (!chair_switch)
			{
				chair_switch = true;
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial1, "3");
			}
			else
			{
				MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial1, "4");
				MYGameManager.instance.setStateForKey("chair", false);
			}
		}
	}

    // Start is called before the first frame update
    void Start()
    {
		chair_switch = false;
		MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial1, "0");

        string sceneName = "tut2";

        // The tut2 PlayerPrefs key marks the first load on this device, so scene_load is sent to
        // AppsFlyer only once; Save writes the key immediately.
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

	void getCoat ()
	{
		MYGameManager.instance.inventory.pickInventoryItemSilence("coat", true);
	}

    public override void eventInvoked(string eventName)
    {
        Debug.Log(eventName);
        // A skipped dialogue gives the coat. The coat event then takes it back, fills the hanger,
        // swaps the coal objects and unlocks the chair.
        if (eventName == "dialogScip")
        {
			getCoat();
		}

        if (eventName == "coat")
		{
			MYGameManager.instance.inventory.removeItemForName("coat");
			hangerEmpty.ChangeActiveState(false);
			hangerFull.ChangeActiveState(true);
			coalInCoat.ChangeActiveState(false);
			coalSimple.ChangeActiveState(true);
			MYGameManager.instance.setStateForKey("chair", true);
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial1, "1");
		}

		if (eventName == "capUnlock")
		{
			MYGameManager.instance.setStateForKey("cap",true);
		}

		if (eventName == "coockiesUnlock")
		{
			MYGameManager.instance.setStateForKey("coockies",true);
		}

		if (eventName == "cap_mix")
		{
			MYGameManager.instance.inventory.removeItemForName("cap_tee");
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial2, "1");
		}
		
		if (eventName == "coockiesParrot")
		{
			MYGameManager.instance.inventory.removeItemForName("cookies");
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(parrot, "0");
            // afterLast removes itself before starting ep1 so that it does not run again for later
            // dialogues.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterLast);
		}

        if (eventName == "coockiesCat")
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial2, "3");
        }

		if (eventName == "coockiesDow")
		{
			MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dial2, "2");
		}
	}

    void afterLast ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterLast);
        
        MYGameManager.instance.startNewGameForEpisodeWithName("ep1");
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

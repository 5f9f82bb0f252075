/*
 * Calls the base class's chekVisit on start and handles the "hairCowle" mix event. With
 * "receptGet" set and "hairCowleGet" unset, it activates replica 1 and adds "e3hairCowle", setting
 * the flag only if the add returns true. Any other case shows the mix error message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ep3sc10_Controller : ep3VisitedScene {

    // Use this for initialization
    void Start () {


        chekVisit();


    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        base.OnDisable();
    }
    public override void eventInvoked(string eventName)
    {
        if (eventName == "hairCowle")
        {
            if ((!MYGameManager.instance.chekStateForKey("hairCowleGet")) && (MYGameManager.instance.chekStateForKey("receptGet")))
            {
                MYGameManager.instance.replicas.activateReplicaNumber(1);
                if (MYGameManager.instance.inventory.pickInventoryItemSilence("e3hairCowle", false))
                {
                    MYGameManager.instance.setStateForKey("hairCowleGet", true);
                }
            }
            else
            {
                MYGameManager.instance.textManager.ShowErrorMixMessage();
            }
        }
    }
}

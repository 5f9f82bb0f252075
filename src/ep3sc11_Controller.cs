using System.Collections;
using UnityEngine;

/// <summary>
/// Closing scene. It plays its dialogue and then returns to the main menu.
/// </summary>
public class ep3sc11_Controller : MonoBehaviour {
    public Dialogues auto;
	// Use this for initialization
	void Start () {
        MYGameManager.instance.textManager.showDialogueWithDialogues(auto);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void taxo()
    {
        MYGameManager.instance.backToMain();
    }

}

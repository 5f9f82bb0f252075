using UnityEngine;

/// <summary>
/// No behaviour: both Unity callbacks are empty.
/// </summary>
public class StateSaveComponent : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

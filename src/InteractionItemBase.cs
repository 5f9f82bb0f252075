using UnityEngine;

public class InteractionItemBase : MonoBehaviour {


    // Use this for initialization
	void Start () {

    }


    // Update is called once per frame
    void Update () {
		
	}
    public void ChangeActiveState(bool state)
    {
        //сменить значение состояния для обьекта
        gameObject.SetActive(state);
        // The key is the bare object name, so objects sharing a name share one saved state.
        string keyForObject = name;
        // activeInHierarchy is stored, so under an inactive parent a true request is saved as
        // false.
        MYGameManager.instance.setStateObjectForKey(keyForObject, gameObject.activeInHierarchy);
    }
    public bool DialogSetted;
    public virtual bool InteractWithItem(DragAndDropItem item)
    {
        return false;
    }

    //Interact is called when player just clicked on item
    public bool Interact()
    {
        // LookAt runs only when Activate returns false; Interact always returns false.
        if (Activate())
        {
            
        } else if (LookAt())
        {

        }
        return false;
    }
    public  virtual bool Activate()
    {
        if (DialogSetted)
        {
            Dialogues d = GetComponent<Dialogues>();
            if (d != null)
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(d,"0");
            }
        }
        return false;
    }
    public  virtual bool LookAt()
    {
        return false;
    }
}

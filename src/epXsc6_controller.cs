using UnityEngine;

/// <summary>
/// Sets up the scene from the reCloth flag: the naked figure and the confession object are shown
/// only before it is set, and the santa figure only after. Object 0 loads epXsc7, and object 1
/// shows dialIspov branch 0 or 1, chosen by the same flag.
/// </summary>
public class epXsc6_controller : MonoBehaviour
{
    public GameObject confes;
    public GameObject naked;
    public GameObject santa;

    public Dialogues dialIspov;

    // Start is called before the first frame update
    void Start()
    {
        bool rec = MYGameManager.instance.chekStateForKey("reCloth");

        naked.SetActive(!rec);
        santa.SetActive(rec);

        confes.SetActive(!rec);
    }

    public void touchObj(int code)
    {
        switch (code)
        {
            case (0):
            {
                MYGameManager.instance.loadLevelName("epXsc7");
                break;
            }

            case (1):
            {
                // The flag is read again on each tap instead of being taken from Start.
                bool rec = MYGameManager.instance.chekStateForKey("reCloth");
                if (rec)
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dialIspov, "1");
                } else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dialIspov, "0");
                }
                break;
            }
        }
    }
}

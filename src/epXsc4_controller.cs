/*
 * Tapping object 0 shows the intro dialogue. When it finishes, afterPath starts the door
 * animation, requests epXsc5 and plays the gate sound. Dialogue events named knock play the
 * knocking sound.
 */
using UnityEngine;

public class epXsc4_controller : sceneControl
{
    public Dialogues intro;
    public simpleAnim doorAnim;

    public AudioSource knockAU;
    public AudioSource openVOROTA;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void touchObj(int code)
    {
        Debug.Log("toucj");
        switch (code) {
            case (0): {
                MYGameManager.instance.textManager.showDialogueWithDialogues(intro);
                MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPath);
                break;
            }
        }
    }

    void afterPath()
    {
        // Removed first so that later dialogues in this scene do not run the door sequence again.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPath);
        doorAnim.startAnimation();
        MYGameManager.instance.loadLevelName("epXsc5");
        openVOROTA.Play();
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

    public override void eventInvoked(string eventName)
    {
        if (eventName == "knock")
        {
            knockAU.Play();
        }
    }
}

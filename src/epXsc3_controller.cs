using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the scene's intro as a chain of dialogues and coroutines linked through the text manager's
/// DialogShowComplete event. Each step shows a dialogue and registers the next handler, and each
/// handler removes itself first so it runs only once. The order is: intro, the marine appears,
/// antares plays, branch 1 or 2 is shown, the marine animates out, and branch 3 or 4 closes the
/// chain. The branch depends on truePath, which dialogue events set through eventInvoked. The chain
/// starts only on the first visit, tracked by the intro flag; tapping object 0 loads epXsc4.
/// </summary>
public class epXsc3_controller : sceneControl
{
    public Dialogues intro;
    public Dialogues SelectMode;
    public Dialogues antares;
    public Animator animatorMarin;
    public Dialogues minigame;

    public InteractionItem marine;

    /// <summary>
    /// Holds the result of the last "true" or "false" event; stays false if neither fires before
    /// the branch is chosen.
    /// </summary>
    bool truePath = false;

    // Start is called before the first frame update
    void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("intro"))
        {
            MYGameManager.instance.setStateForKey("intro", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(intro);
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterIntrol);
        }
    }

    public void touchObj (int code)
    {
        switch (code)
        {
            case (0):
            {
                    MYGameManager.instance.loadLevelName("epXsc4");
                    break;
            }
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

    public override void eventInvoked(string eventName)
    {
        // Other event names leave truePath unchanged.
        if (eventName == "true")
        {
            truePath = true;
        }

        if (eventName == "false")
        {
            truePath = false;
        }
    }

    void preafterPath()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(preafterPath);
        if (truePath)
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(antares, "1");
        } else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(antares, "2");
        }

        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPath);
    }


    void afterPath()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPath);
        StartCoroutine(changePos());
    }


    void afterIntrol()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterIntrol);
        StartCoroutine(startAnimationCosmodes());
    }

    IEnumerator startAnimationCosmodes()
    {
        // Screen input is held for the 1.5 second appear animation and released before the next
        // dialogue starts.
        MYGameManager.instance.screenIsFree = false;
        marine.ChangeActiveState(true);

        yield return new WaitForSeconds(1.5f);

        MYGameManager.instance.screenIsFree = true;

        MYGameManager.instance.textManager.showDialogueWithDialogues(antares);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(preafterPath);
    }


    IEnumerator changePos()
    {
        MYGameManager.instance.screenIsFree = false;
        animatorMarin.SetBool("out", true);

        // The two waits add up to 2.1 seconds, during which the screen is held while the out
        // animation plays.
        yield return new WaitForSeconds(0.1f);

        
        yield return new WaitForSeconds(2f);
        MYGameManager.instance.screenIsFree = true;

        if (truePath)
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(antares, "3");
        } else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(antares, "4");
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the wolf, Siroth and mini-game scene as chains of DialogShowComplete handlers that are
/// guarded by persistent state flags. The first wolf tap runs the intro, a fade with a localized
/// caption, a swap to the sitting figures, and two auto dialogues. After afterAll is set elsewhere,
/// the next wolf tap leads through a prompt into the xMasGame mini-game. Winning leads to the knock
/// dialogue and reveals Siroth, and a dust event ends the episode with backToMain. Each handler
/// removes itself before doing anything else.
/// </summary>
public class epXsc5_controller : sceneControl
{
    /// <summary>
    /// Set while the wolf's clothing dialogue and mini-game prompt are pending; it stops taps 1 and
    /// 2 and a repeated wolf tap until afterPrestartMiniGAme clears it.
    /// </summary>
    bool blocked;
    public Dialogues wolfgang1;
    public Dialogues autoDial;
    public Dialogues autoDial2;
    public Dialogues miniGameDial;
    public Dialogues autoDial_SC7;
    public Dialogues autoDial_SC7_2;
    public Dialogues afterKnock;
    public Dialogues afterKnock_2;

    public InteractionItem Siroth;
    public InteractionItem arrow;
    public Dialogues sirothAuto;
    public Dialogues sirothWarming;

    public InteractionItem wolf;
    public InteractionItem wolf_sit;
    public InteractionItem naked_sit;
    public InteractionItem naked;
    public InteractionItem santa;

    public xMasGame minGame;
    public GameObject miniGameGO;

    public Animator animatorKid;

    public GameObject warm;

    public Canvas myCanvas;

    public AudioSource magicAU;
    public AudioSource knock;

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
        // Using the dust shows the warm effect, removes the pixie dust item, plays the magic sound
        // and starts the closing sequence.
        if (eventName == "dust")
        {
            warm.SetActive(true);
            MYGameManager.instance.inventory.removeItemForName("epXpixiedust");
            StartCoroutine(animWarma());
            magicAU.Play();   
        }


    }



    IEnumerator animWarma ()
    {

        // Holds the screen for 1.2 seconds while the warm effect plays, then shows the closing
        // dialogue; lastDial returns to the main menu.
        MYGameManager.instance.screenIsFree = false;
        yield return new WaitForSeconds(1.2f);
        MYGameManager.instance.screenIsFree = true;

        MYGameManager.instance.textManager.showDialogueWithDialogues(sirothWarming);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(lastDial);

    }

    void lastDial ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(lastDial);
        MYGameManager.instance.backToMain();
    }

    public void animtr()
    {
        // Persisting sir_idle lets Start put the kid back into the idle animation when the scene
        // loads again.
        MYGameManager.instance.setStateForKey("sir_idle", true);
        animatorKid.SetBool("idle", true);

        MYGameManager.instance.textManager.showDialogueWithDialogues(afterKnock_2);
    }

    public void onNicya ()
    {
        // Moves the canvas to sorting order 0 while a result dialogue is shown; afterLoose raises
        // it back to 2 when it restarts the game. Branch 3 and branch 1 both lead to a restart.
        myCanvas.sortingOrder = 0;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(miniGameDial, "3");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterLoose);
    }

    public void onLoose ()
    {
        myCanvas.sortingOrder = 0;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(miniGameDial, "1");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterLoose);
    }

    public void onWiine ()
    {
        // The win branch 2 hides the mini-game and, after 0.2 seconds, shows the knock dialogue;
        // afterknock then activates Siroth.
        myCanvas.sortingOrder = 0;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(miniGameDial, "2");
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterWinn);
    }

    void afterWinn ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterWinn);
        miniGameGO.SetActive(false);

        StartCoroutine(knockKnock());


    }

    void afterLoose ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterLoose);
        // Starts a new round right after the loss dialogue, so the player retries until onWiine is
        // reached.
        minGame.startNewGame();
        myCanvas.sortingOrder = 2;
    }

    // Start is called before the first frame update
    void Start()
    {
        blocked = false;

        // Restores the idle pose from the saved flag instead of waiting for animtr to run again.
        if (MYGameManager.instance.chekStateForKey("sir_idle"))
        {
            Debug.Log(Siroth.name);
            animatorKid.SetBool("idle", true);
        } 

        bool rec = MYGameManager.instance.chekStateForKey("reCloth");
        if (rec)
        {
            // The figure swap happens only on the first load after reCloth is set, tracked by
            // reCloth_sc; the avatar change runs on every load while reCloth is set.
            if (!MYGameManager.instance.chekStateForKey("reCloth_sc"))
            {
                MYGameManager.instance.setStateForKey("reCloth_sc", true);
                naked_sit.ChangeActiveState(false);
                santa.ChangeActiveState(true);
            }

            MYGameManager.instance.textManager.changeDoeAvatar();
        }
    }

    public void touchObj (int code)
    {
        switch (code)
        {
            case (0):
            {
                if (!MYGameManager.instance.chekStateForKey("wolf"))
                {
                    MYGameManager.instance.setStateForKey("wolf", true);
                    MYGameManager.instance.textManager.showDialogueWithDialogues(wolfgang1);
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterIntrol);
                } else
                {
                    // Later wolf taps do something only after afterAll is set and before the
                    // mini-game prompt has completed (wolf_ddd); blocked stops a second tap from
                    // registering a second chain.
                    if (MYGameManager.instance.chekStateForKey("afterAll")
                        && !MYGameManager.instance.chekStateForKey("wolf_ddd")
                        && !blocked)
                    {
                        blocked = true;

                        MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial_SC7);
                        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterClothe);
                    }
                }

                break;
            }
            case (1):
            {
                    if (!blocked)
                    {
                        MYGameManager.instance.loadLevelName("epXsc6");
                    }
                break;
            }
            case (2):
            {
                    if (!blocked)
                    {
                        MYGameManager.instance.textManager.showDialogueWithDialogues(sirothAuto);
                    }
                break;
            }
        }
    }



    void afterClothe ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterClothe);
        StartCoroutine(startMiniGameAfterPause());
    }

    IEnumerator startMiniGameAfterPause ()
    {

        yield return new WaitForSeconds(1f);
        // If another dialogue is holding the screen after the one second wait, afterClothe is
        // registered again. The prompt then retries after that dialogue completes and another
        // second passes.
        if (MYGameManager.instance.screenIsFree)
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(miniGameDial, "0");
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterPrestartMiniGAme);
        }
        else
        {
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterClothe);
        }
        
    }

    void afterPrestartMiniGAme() {
        // Unblocks taps, marks the prompt as done so the wolf chain cannot start again, and shows
        // the mini-game above the scene with sorting order 2.
        blocked = false;
        MYGameManager.instance.setStateForKey("wolf_ddd", true);
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterPrestartMiniGAme);
        miniGameGO.SetActive(true);
        myCanvas.sortingOrder = 2;
    }

    void afterWinMiniGAme ()
    {

        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterWinMiniGAme);
    }



    void preSiroth ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(preSiroth);
        knock.Play();
        StartCoroutine(knockKnock());
    }

    void afterIntrol ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterIntrol);
        StartCoroutine(fadeAndUnFade());
    }

    void afterBigDial ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterBigDial);
        StartCoroutine(pause());
    }

    void afterknock ()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterknock);

        Siroth.ChangeActiveState(true);
    }


    IEnumerator knockKnock()
    {
        yield return new WaitForSeconds(0.2f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(afterKnock);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterknock);
    }

    IEnumerator pause ()
    {
        MYGameManager.instance.screenIsFree = false;

        yield return new WaitForSeconds(1f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial2);
    }

    IEnumerator fadeAndUnFade ()
    {
        StartCoroutine(MYGameManager.instance.showTextAndFade(Polyglot.Localization.Get("Часом позже")));

        yield return new WaitForSeconds(1f);

        naked_sit.ChangeActiveState(true);
        // Swaps the standing figures for sitting ones and shows the arrow one second into the
        // caption fade, before the next dialogue.
        naked.ChangeActiveState(false);
        wolf.ChangeActiveState(false);
        wolf_sit.ChangeActiveState(true);
        arrow.ChangeActiveState(true);
        MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterBigDial);

    }

    IEnumerator fadeAndUnFade2()
    {
        StartCoroutine(MYGameManager.instance.showTextAndFade(Polyglot.Localization.Get("Часом позже")));

        yield return new WaitForSeconds(1f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(autoDial_SC7_2);
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(preSiroth);

    }
}

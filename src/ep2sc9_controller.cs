/*
 * Runs a scene with a parrot and a safe, with each step gated by named flags kept in
 * MYGameManager. On the first visit the parrot talks through clickFlint. A later "parrotMix" event
 * sets "flint_sprot" and, once that dialogue ends, adds "cage" to the inventory. With
 * "flintGetOnBoard" set, the safe opens a keypad: digits collect in numString and are checked once
 * four are entered, which either opens the safe or plays feedback for each digit. Steps that must
 * wait for a dialogue subscribe to DialogShowComplete, and each such handler unsubscribes itself
 * first, so it runs once per subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ep2sc9_controller : sceneControl
{
    public Dialogues dialFlintOptions;
    public Dialogues dialFlint;
    public Dialogues getFlint;
    public Dialogues chekSafe;
    public Dialogues chekSafeWithFlint;
    public Dialogues minigame;
    public Dialogues flintAndShprotes;
    public InteractionItem cageparot;
    /// <summary>
    /// Parent the keypad goes back under in ActivateDoor before the level loads, undoing the move
    /// made in OnEnable.
    /// </summary>
    public GameObject nummers;
    public InteractionItem openedSafe;
    public GameObject openedSafeBig;
    public GameObject blockInterface;
    public Dialogues trueNumbers;
    public Dialogues falseNumbers;
    public Dialogues safeOpened;
    public GameObject nummersPad;
    public Text numText;
    public InteractionItem cardkey;
    public Dialogues diary;
    public Dialogues bear;
    public Dialogues money;
    public Dialogues diaryOptions;
    public AudioSource parrot;
    public AudioSource num1;
    public AudioSource num2;
    public AudioSource num3;
    public AudioSource safeOP;
    public AudioSource catMad;
    /// <summary>
    /// Digits typed so far, as text; only Start and cleardata reset it, so closing the keypad keeps
    /// it.
    /// </summary>
    string numString;
    
    // Use this for initialization
    void Start()
    {
        numString = string.Empty;

        // The flag is set at once, so the parrot sound and the opening clickFlint call happen on
        // the first visit only.
        if (!MYGameManager.instance.chekStateForKey("dialFlintFf"))
        {
            //first start of game
            MYGameManager.instance.setStateForKey("dialFlintFf", true);
            parrot.Play();
            clickFlint();

        }


    }

    /// <summary>
    /// Three outcomes: without "flintGetOnBoard" only chekSafe plays; with "safeOpened" the open
    /// safe appears directly; otherwise chekSafeWithFlint plays and the keypad opens when it ends.
    /// </summary>
    public void ActivateSafe()
    {
        if (!(MYGameManager.instance.chekStateForKey("flintGetOnBoard")))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(chekSafe);
        }
        else
        {
            if (MYGameManager.instance.chekStateForKey("safeOpened"))
            {
                openedSafeBig.SetActive(true);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(chekSafeWithFlint);
                MYGameManager.instance.textManager.DialogShowComplete.AddListener(aftersafedialog);
            }
        }
    }

    void aftersafedialog()
    {
        // A UnityEvent listener stays until it is removed, so without this line every later
        // dialogue would reopen the keypad.
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(aftersafedialog);
        StartCoroutine(startMiniGame());
    }

    IEnumerator startMiniGame()
    {
        blockInterface.SetActive(true);
        nummersPad.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(minigame);
        yield return null;
    }

    /// <summary>
    /// Every doorNumber leads to the same level.
    /// </summary>
    public void ActivateDoor(int doorNumber)
    {


        nummersPad.transform.parent = nummers.transform;
        MYGameManager.instance.loadLevelName("ep2sc6_1");
    }

    public void OnEnable()
    {
        base.OnEnable();
        // Moves the keypad under the textbox's parent at sibling index 1; Unity UI draws later
        // siblings on top, so the pad renders above index 0 and below the siblings after it.
        nummersPad.transform.parent = MYGameManager.instance.textManager.textInterfaceManager.textbox.transform.parent;
        nummersPad.transform.SetSiblingIndex(1);
    }

    void OnDisable()
    {
        base.OnDisable();
    }

    public void clickToSafeItem(int index)
    {
        switch (index)
        {
            case 0:
                cardkey.ChangeActiveState(false);
                MYGameManager.instance.inventory.pickInventoryItemSilence("cardkey", false);
                break;
            case 1:
                MYGameManager.instance.textManager.showDialogueWithDialogues(bear);
                break;
            case 2:
                // The diary dialogue plays only on the first click, tracked by "diaryAct";
                // diaryOptions is passed on every click, right after diary on the first.
                if (!MYGameManager.instance.chekStateForKey("diaryAct"))
                {
                    MYGameManager.instance.setStateForKey("diaryAct", true);
                    MYGameManager.instance.textManager.showDialogueWithDialogues(diary);
                }
                MYGameManager.instance.textManager.showDialogueWithDialogues(diaryOptions);
                break;
            case 3:
                MYGameManager.instance.textManager.showDialogueWithDialogues(money);
                break;
            default:
                break;
        }
    }

    public void clickFlint()
    {


        // Three stages: the first talk sets "flint_th_dial" and passes dialFlint then
        // dialFlintOptions; later clicks show only the options until "flint_sprot" is set, after
        // which getparrot runs.
        if (!(MYGameManager.instance.chekStateForKey("flint_th_dial")))
        {
            MYGameManager.instance.setStateForKey("flint_th_dial", true);
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialFlint);
            MYGameManager.instance.textManager.showDialogueWithDialogues(dialFlintOptions);
        }
        else
        {
            //попугай уже вступил в диалог
            if (!MYGameManager.instance.chekStateForKey("flint_sprot"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(dialFlintOptions);
            }
            else
            {
                getparrot();
            }
        }

    }

    void getparrot()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(getFlint);
        MYGameManager.instance.inventory.pickInventoryItemSilence("cage", false);
    }

    /// <summary>
    /// Each name is tested with its own if, so names other than these three do nothing.
    /// </summary>
    public override void eventInvoked(string eventName)
    {
        if (eventName == "catMad")
            catMad.Play();
        
        if (eventName == "parrotMix")
        {
                // If the parrot has not talked yet, this acts like the first clickFlint; otherwise
                // it sets "flint_sprot" and queues startSuperAction for when flintAndShprotes
                // ends.
                if (!(MYGameManager.instance.chekStateForKey("flint_th_dial")))
            {
                MYGameManager.instance.setStateForKey("flint_th_dial", true);
                MYGameManager.instance.textManager.showDialogueWithDialogues(dialFlint);
                MYGameManager.instance.textManager.showDialogueWithDialogues(dialFlintOptions);
            }
            else
            {
                //попугай уже вступил в диалог
                MYGameManager.instance.setStateForKey("flint_sprot", true);
                MYGameManager.instance.textManager.showDialogueWithDialogues(flintAndShprotes);
                MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
            }
        }
        if (eventName == "lastNumber")
        {
            // The keypad text is wiped when the dialogue now playing completes, not right away.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(cleardata);
        }
    }

    void startSuperAction()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
        StartCoroutine(startStarting());
    }

    IEnumerator startStarting()
    {
        // Adds "cage" and hides the cage item first; getFlint and the parrot sound follow 0.2 s
        // later.
        MYGameManager.instance.inventory.pickInventoryItemSilence("cage", false);
        cageparot.ChangeActiveState(false);

        yield return new WaitForSeconds(0.2f);

        MYGameManager.instance.textManager.showDialogueWithDialogues(getFlint);
        parrot.Play();



        yield return null;
    }

    /// <summary>
    /// Sounds split by num mod 3: 1, 4 and 7 use num1, 2, 5 and 8 use num2, 3, 6 and 9 use num3,
    /// while 0 and 10 are silent. 10 closes the pad but keeps numString.
    /// </summary>
    public void butonTaped(int num)
    {
        if (num == 1 || num == 4 || num == 7) num1.Play();
        if (num == 2 || num == 5 || num == 8) num2.Play();
        if (num == 3 || num == 6 || num == 9) num3.Play();

        if (num == 10)
        {
            nummersPad.SetActive(false);
            blockInterface.SetActive(false);
        }
        else
        {
            // Adding an int to a string appends its digits, so "148" plus 9 gives "1489".
            numString += num;
            numText.text = numString;
            // Since only cleardata clears numString, a fifth digit fails the exact match in
            // chekNumerki, while showMessgae still compares only the first four.
            if (numString.Length >= 4)
            {
                if (chekNumerki())
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(safeOpened);
                    // The pad stays up until safeOpened ends, when afterOpen swaps it for the open
                    // safe; the "safeOpened" flag makes later ActivateSafe calls skip the keypad.
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterOpen);
                    openedSafe.ChangeActiveState(true);
                    blockInterface.SetActive(false);
                    MYGameManager.instance.setStateForKey("safeOpened", true);
                }
                else
                {
                    showMessgae();
                }
            }
        }
    }

    void afterOpen()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterOpen);
        nummersPad.SetActive(false);
        openedSafeBig.SetActive(true);
        safeOP.Play();
    }

    void cleardata()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(cleardata);
        numString = string.Empty;
        numText.text = numString;
    }



    void showMessgae()
    {
        // Each position 0 to 3 shows trueNumbers or falseNumbers, with the position as the branch.
        // For example, entering 1, 4, 8, 0 gives true for "0", "1" and "2" and false for "3".
        string key = "1489";
        for (int i = 0; i < 4; i++)
        {
            if (key[i] == numString[i])
            {
                //ifff true
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(trueNumbers, i.ToString());
            }
            else
            {
                //false
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(falseNumbers, i.ToString());
            }
        }
    }

    bool chekNumerki()
    {
       if (numString == "1489") { return true; }
        return false;
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Audio;

/// <summary>
/// mini game runas
/// </summary>
public class elemetsPuzle : MonoBehaviour
{
    //invoked when all tasks are solved
    public UnityEvent GameComplete;
    //error invoke
    public UnityEvent GameError;
    public Dialogues errorDial;
    public runasUI runas;
    //game canvas
    public Canvas miniGameCanvas;
    //clock
    public Image clock;
    //sources for button tap
    public List<AudioSource> sourcesButtons;
    public AudioSource trueRunas;
    public AudioSource falsRunas;
    //current step for action - increment until currentStep >= currentTask length
    private int currentStep;
    //current row for task
    private int currentLine;
    //current task
    private int[] currentTask;
    //current chosen elems
    private int[] currentChose;
    //string for show
    private string strTask;
    //str formatted array
    private string[] strArr;
    //list of tasks
    private List<int[]> puzles;


    void Start()
    {
        puzles = new List<int[]>();
        // Four rounds of rising length: 3, 6, 9 and 12 taps. The values are rune indexes 0 to 3
        // into strArr and into the button sound sources.
        int[] puz0 = new int[] { 0,1,2};
        puzles.Add(puz0);
            
        int[] puz1 = new int[] {0,1,0,3,0,2 };
        puzles.Add(puz1);

        int[] puz2 = new int[] { 0, 1, 0, 3, 0, 2, 1,2,3};
        puzles.Add(puz2);

        int[] puz3 = new int[] { 0, 2, 1, 2, 3, 0, 2, 0, 1, 1, 0, 3 };
        puzles.Add(puz3);

        // TextMesh Pro rich-text colour tags wrap each localized rune name shown in the task text.
        string str_r = "<#ff8080>"+ Polyglot.Localization.Get("runa_0")+"</color>";
        string str_y = "<#80ff80>" + Polyglot.Localization.Get("runa_1") + "</color>";
        string str_Y = "<#ffff80>" + Polyglot.Localization.Get("runa_2") + "</color>";
        string str_b = "<#8080ff>" + Polyglot.Localization.Get("runa_3") + "</color>";
        strArr = new string[] { str_r, str_y, str_Y, str_b };
    }


    //restart all values and reset GUI
    private void restart()
    {
        currentLine = 0;
        updateTask();
        clock.fillAmount = 0f;
    }

    //update string task and int[] task
    //restart steps
    private void updateTask()
    {
        currentTask = puzles[currentLine];
        currentChose = new int[currentTask.Length];
        strTask = string.Empty;
        foreach (int ind in currentTask)
        {
            if(strTask.Length>0)
            {
                strTask += " ";
            }
            strTask += strArr[ind];
        }
        currentStep = 0;
    }

    //invoke textManager to show dialog with current task
    private void showTask()
    {

        // The canvas goes behind the dialogue while the task is shown, and afterTask brings it
        // back to the front.
        miniGameCanvas.sortingOrder = 0;
        MYGameManager.instance.textManager.ShowTextMessageFromHero(strTask, "1");
        // The listener removes itself in afterTask, so each task display adds exactly one.
        MYGameManager.instance.textManager.textInterfaceManager.TextBoxViewCompleted.AddListener(afterTask);
    }

    /// <summary>
    /// public start game
    /// </summary>
    public void startGame()
    {
        restart();
        showTask();
    }

    /// <summary>
    /// Method invoked when button num tap invoked
    /// </summary>
    /// <param name="code">tag for tapped button</param>
    public void butTap(int code)
    {
        sourcesButtons[code].Play();
        // This assumes startGame has already run; before restart, currentChose is null.
        currentChose[currentStep] = code;
        currentStep++;
        if (currentStep >= currentTask.Length)
        {      

            //chek
            if (chekAllValues())
            {
                // All taps are collected first and checked together, so a wrong rune is reported
                // only after the full sequence is entered.
                StartCoroutine(updateClock());
            }
            else
            {

                makeError();
            }
        }      
    }

    private IEnumerator updateClock()
    {
        runas.lockInterface(true);
        trueRunas.Play();
        int i = 0;
        // Each solved round adds 0.25 fill, so the clock is full after all four rounds.
        while(i<5)
        {
            clock.fillAmount += 0.05f;
            i++;
            yield return new WaitForSeconds( 0.1f);
        }
        
        yield return new WaitForSeconds(0.5f);
        novIteration();
        runas.lockInterface(false);
    }

    private IEnumerator errorClock()
    {
        falsRunas.Play();
        runas.lockInterface(true);
        int i = 0;
        // Drains the fill gained so far: 5 steps of 0.05 for each completed round. After two
        // rounds, 10 steps remove 0.5.
        while (i < 5*currentLine)
        {
            clock.fillAmount -= 0.05f;
            i++;
            yield return new WaitForSeconds(0.1f);
        }
        // An error sends the player back to the first round, not just the current one.
        restart();
        runas.lockInterface(false);
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(errorDial, "0");
        miniGameCanvas.sortingOrder = 0;
        MYGameManager.instance.textManager.DialogShowComplete.AddListener(afterError);
    }


    /// <summary>
    /// Handler method for after error
    /// </summary>
    void afterError()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(afterError);
        showTask();
    }

    /// <summary>
    /// Handler method for after task
    /// </summary>
    void afterTask()
    {
        MYGameManager.instance.textManager.textInterfaceManager.TextBoxViewCompleted.RemoveListener(afterTask);
        miniGameCanvas.sortingOrder = 2;
        Debug.Log("sorting = " + miniGameCanvas.sortingOrder);
    }

    //make error
    private void makeError()
    {
        StartCoroutine(errorClock());
    }

    //next puzle
    private void novIteration()
    {
        currentLine++;
        if(currentLine>=puzles.Count)
        {
            GameComplete.Invoke();
        }
        else
        {
            updateTask();
            showTask();
        }
    }

    //chek chosed words and task
    private bool chekAllValues()
    {
        for(int i=0; i<currentChose.Length;i++)
        {
            if (currentChose[i] != currentTask[i])
            return false;
        }
        return true;
    }

}

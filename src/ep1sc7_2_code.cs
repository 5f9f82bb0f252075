/*
 * Implements the code-lock mini game: a set of toggle buttons that counts as solved once every
 * button's state is true. Each button tap runs chekAllButtons, which counts down a shared budget;
 * refresh and close taps spend from the same budget. Running out raises codeWasBroken, while
 * having all buttons on raises codeWasCompleted after 0.6 s, and the lock hides itself in both
 * cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class ep1sc7_2_code : MonoBehaviour
{
    public GameObject buttonsParent;
    public List<codeButtons> codeButtonsArray;
    public UnityEvent codeWasCompleted = new UnityEvent();

    public UnityEvent codeWasBroken = new UnityEvent();

    int countToBroken;
    bool inited;

    void Start()
    {
        Debug.Log("start mafaka");
        // Buttons are collected only when the list is empty, so a list filled in the inspector
        // skips both the listener wiring and the budget of 120.
        if(codeButtonsArray.Count==0)
        {
            countToBroken=120;
            foreach(Transform b in buttonsParent.transform)
            {
                codeButtons button =b.GetComponentInChildren<codeButtons>();
                button.butonTaped.AddListener(()=>{chekAllButtons();});
                codeButtonsArray.Add(button);
            }
        }


        
    }

    void Update()
    {
        
    }

    void setStartState()
    {
        // Resets the buttons to button 0 on and all others off.
        if (!codeButtonsArray[0].state)
        {
             codeButtonsArray[0].changeState();
        }
        for(int i =1; i<codeButtonsArray.Count;i++)
        {
            if (codeButtonsArray[i].state)
            {
                 codeButtonsArray[i].changeState();
            }
        }
    }


    public void refreshTaped()
    {
        setStartState();
        countToBroken--;
    }
    public void closeTaped()
    {
        this.gameObject.SetActive(false);
        MYGameManager.instance.screenIsFree=true;
        countToBroken--;
    }

    void chekAllButtons()
        {
            countToBroken--;
            // Starting from 120, the 121st decrement brings the budget to -1 and breaks the lock.
            // This runs before the solution check, so that tap cannot also solve the lock.
            if(countToBroken<0)
            {
                this.gameObject.SetActive(false);
                codeWasBroken.Invoke();
                return;
            }

            foreach (codeButtons g in codeButtonsArray)
            {
                if(!g.state)
                {
                    return;
                }
            }

            MYGameManager.instance.flagToExecute=false;
            StartCoroutine(completeMiniGm());
            
        }


        IEnumerator completeMiniGm()
        {
            yield return new WaitForSeconds(0.6f);
            codeWasCompleted.Invoke();
            this.gameObject.SetActive(false);
        }
}

/*
 * Runs an ordering puzzle over the lock capsules. A tapped capsule is accepted only if its rank in
 * waiy is not below the last accepted rank, so raising capsules in rank order solves it. A wrong
 * order lowers every capsule with an animation and resets progress. Without the "poitonUse" state,
 * the third accepted tap counts as a failure that also fires CounterEvent half a second later.
 * Once every capsule is raised, CompleteEvent fires after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Class for locker animation container
/// </summary>
public class e3locker : MonoBehaviour
{
    //played when user taps an incorrect num
    public AudioSource flaseInter;
    //invoke after 3 attempts without the potion
    public UnityEvent CounterEvent;
    //invoke when user open all doors
    public UnityEvent CompleteEvent;
    //list of lock object container
    public List<e3LockCapsule> objects;
    /// <summary>
    /// Accepted taps since the last reset; it only counts while "poitonUse" is not set.
    /// </summary>
    private int counter;
    /// <summary>
    /// Rank of each capsule by index; indices 3, 4, 2, 0, 1 give ranks 0 to 4, so that is the tap
    /// order that solves the puzzle.
    /// </summary>
    private int[] waiy;
    /// <summary>
    /// Rank of the last accepted capsule; -1 lets any first tap pass.
    /// </summary>
    private int lastC;
    public AudioSource capUP;




    void Start()
    {

    }


    /// <summary>
    /// Runs in Awake so the pins start lowered without animation.
    /// </summary>
    public void Awake()
    {
        lastC = -1;
        waiy = new int[5];
        waiy[0] = 3;
        waiy[1] = 4;
        waiy[2] = 2;
        waiy[3] = 0;
        waiy[4] = 1;
        counter = 0;

        clearcapsule();
    }

    private void clearcapsule()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            e3LockCapsule cap = objects[i];
            cap.setUperState(false);
        }
    }
    private void clear()
    {
        counter = 0;
        lastC = -1;
        clearcapsule();
    }

    /// <summary>
    /// Also resets counter, so the potion-less allowance starts over.
    /// </summary>
    private void makeError()
    {
        flaseInter.Play();
        for (int i = 0; i < objects.Count; i++)
        {
            e3LockCapsule cap = objects[i];
            cap.setUperState(false,true);
        }
        counter = 0;
        lastC = -1;
    }


    //metod invoke when tap to one of door
    public void tapObjIndex(int index)
    {
        // index must be valid in both objects and the five-entry waiy; a tap on a raised capsule
        // is ignored.
        e3LockCapsule cap = objects[index];
        if (!cap.uperState)
        {

            // Skipping ranks is allowed, but any tap below the highest accepted rank fails.
            if (waiy[index] < lastC)
            {
                //False
                cap.makeError();
                makeError();
            }
            else
            {
                //Right!
                if (!MYGameManager.instance.chekStateForKey("poitonUse"))
                {
                    counter++;
                    if (counter >= 3)
                    {
                        cap.makeError();
                        makeError();
                        StartCoroutine(counterEv());
                        return;
                    }
                }
                capUP.Play();
                lastC = waiy[index];
                cap.click();

                // Checked only after the raising tap.
                if (chekAllCaps())
                {
                    StartCoroutine(Complete());
                }

            }
        }
    }


    //chek all caps animation completed
    bool chekAllCaps()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            e3LockCapsule cap = objects[i];
            if (!cap.uperState)
            {
                return false;
            }
        }
        return true;
    }

    //invoke CounterEvent
    IEnumerator counterEv()
    {
        yield return new WaitForSeconds(0.5f);
        
        CounterEvent.Invoke();
    }

    //invoke CompleteEvent
    IEnumerator Complete()
    {
        yield return new WaitForSeconds(0.5f);
        CompleteEvent.Invoke();
    }



    /// <summary>
    /// The two-argument Vector3 sets z to 0, raising the transform by 0.5 over about a second.
    /// </summary>
    IEnumerator AnimatePos(Transform tr)
    {
        //animated object transform
        int i = 10;
        while (i > 0)
        {
            i--;
            tr.position = new Vector3(tr.position.x, tr.position.y + 0.05f);

            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }

}

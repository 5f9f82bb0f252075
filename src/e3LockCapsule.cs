/*
 * Shows a lock pin as a capsule that rises while the spring below it shrinks. Raised means capsule
 * y 0.5 and spring y-scale 0.5; lowered means y 0 and scale 1. Every full animation moves the
 * capsule up by 0.5 and shrinks the spring by 0.5, or the reverse. Moves are relative to the
 * current pose, so the end pose depends on where the capsule started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Class for openBehaviour
/// for Scene3 Episode1
/// </summary>
public class e3LockCapsule : MonoBehaviour
{
    public Transform capsule;
    public Transform spring;
    //State up for locker type door
    public bool uperState;


    void Start()
    {
        uperState = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public enum SpeedEnum { Low,Medium,High};
    public void makeError()
    {
        StartCoroutine(errorNumer());
    }
    /// <summary>
    /// Raises only from the lowered state. The flag is set before animating, so taps during the
    /// animation cannot start a second rise.
    /// </summary>
    public void click()
    {
        if (!uperState)
        {
            uperState = true;
            StartCoroutine(AnimatePos());
        }
    }
    /// <summary>
    /// Does nothing when already in the requested state. The flag updates at once even when
    /// animated, before the coroutine finishes moving the pin.
    /// </summary>
    public void setUperState(bool setState,bool animate)
    {
        if(setState!=uperState)
        {
            if (animate)
            {
                StartCoroutine(AnimatePosParam(setState,SpeedEnum.High));
            }
            else
            {
                if (setState)
                {
                    capsule.position = new Vector3(capsule.position.x, .5f, capsule.position.z);
                    spring.localScale = new Vector3(spring.localScale.x, .5f, spring.localScale.z);
                }
                else
                {
                    capsule.position = new Vector3(capsule.position.x, 0f, capsule.position.z);
                    spring.localScale = new Vector3(spring.localScale.x, 1f, spring.localScale.z);
                }
            }
            uperState = setState;

        }        

    }

    public void setUperState(bool setState)
    {
        setUperState(setState,false);
    }


    /// <summary>
    /// Each speed gives the same total of 0.5: High runs 5×0.1 over about 0.05 s, Medium 10×0.05,
    /// and Low 20×0.025. A negative delta lowers the capsule and grows the spring.
    /// </summary>
    IEnumerator AnimatePosParam(bool uper,SpeedEnum speed)
    {
        float delta = 0.05f;
        int i = 10;
        float wait = 0.02f;
        switch (speed)
        {
            case SpeedEnum.Low:
                delta = 0.025f;
                i = 20;
                wait = 0.025f;
                break;
            case SpeedEnum.Medium:
                delta = 0.05f;
                i = 10;
                wait = 0.02f;
                break;
            case SpeedEnum.High:
                delta = 0.1f;
                i = 5;
                wait = 0.01f;
                break;
        }
        if(!uper)
        {
            delta = -delta;
        }

       while (i>0)
        {
            i--;
            capsule.position = new Vector3(capsule.position.x, capsule.position.y + delta, capsule.position.z);
            spring.localScale = new Vector3(spring.localScale.x, spring.localScale.y - delta, spring.localScale.z);
            yield return new WaitForSeconds(wait);
        }
        yield return null;
    }

    IEnumerator AnimatePos()
    {

        float delta = 0.05f;
        int i = 10;
        while (i > 0)
        {
            i--;
            capsule.position = new Vector3(capsule.position.x, capsule.position.y + delta, capsule.position.z);
            spring.localScale = new Vector3(spring.localScale.x, spring.localScale.y - delta, spring.localScale.z);
            yield return new WaitForSeconds(0.02f);
        }
        yield return null;
    }


    /// <summary>
    /// Bounces the pin up 0.3 and back down 0.3, ending where it started.
    /// </summary>
    IEnumerator errorNumer()
    {
        float delta = 0.1f;
        int i = 3;
        while (i > 0)
        {
            i--;
            capsule.position = new Vector3(capsule.position.x, capsule.position.y + delta, capsule.position.z);
            spring.localScale = new Vector3(spring.localScale.x, spring.localScale.y - delta, spring.localScale.z);
            yield return new WaitForSeconds(0.015f);
        }      
        delta = -0.1f;
        i = 3;
        while (i > 0)
        {
            i--;
            capsule.position = new Vector3(capsule.position.x, capsule.position.y + delta, capsule.position.z);
            spring.localScale = new Vector3(spring.localScale.x, spring.localScale.y - delta, spring.localScale.z);
            yield return new WaitForSeconds(0.015f);
        }
        yield return null;
    }
}

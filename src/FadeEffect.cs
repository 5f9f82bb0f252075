/*
 * Coroutine that fades a CanvasGroup's alpha linearly from startAlpha to endAlpha over duration
 * seconds of Time.time, taking one step per frame and then snapping to endAlpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour {

    public static IEnumerator FadeCanvas(CanvasGroup canvas,float startAlpha,float endAlpha,float duration)
    {
        float startTime = Time.time;
        float endTime = Time.time + duration;
        float elapsedTime = 0.0f;

        canvas.alpha = startAlpha;
        while (Time.time <= endTime)
        {
            elapsedTime = Time.time - startTime;
            // This is the fraction of time elapsed. 0.5 s into a 2 s fade gives 0.25, so fading
            // from 1 to 0 sets alpha to 0.75. At elapsed 0, float division yields 0.
            float percentage = 1 / (duration / elapsedTime);
            if (startAlpha > endAlpha)
            {
                canvas.alpha = startAlpha - percentage * (startAlpha - endAlpha);
            }
            else
            {
                canvas.alpha = startAlpha + percentage * (endAlpha - startAlpha);
            }
            yield return new WaitForEndOfFrame();
        }
        canvas.alpha = endAlpha;

    }
}

/*
 * Forwards each call to AnimationEnded to whatever listeners are wired to OnAnimationEnd.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationWithEvents : MonoBehaviour
{
	public UnityEvent OnAnimationEnd;

	public void AnimationEnded()
	{
		OnAnimationEnd.Invoke();
	}
}

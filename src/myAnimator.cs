/*
 * Logs the clip count, plays the default clip and logs its length; the wait afterwards does
 * nothing more.
 */
using System.Collections;
using UnityEngine;


public class myAnimator : MonoBehaviour
{
	public Animation anim;

	void Start()
	{
		Debug.Log("count cli[ " + anim.GetClipCount());
		StartCoroutine(StartAnimi());
	}
	IEnumerator StartAnimi()
	{
		anim.Play();
		Debug.Log(anim.clip.length);
		yield return new WaitForSeconds(anim.clip.length);
	}

	void Update()
	{

	}
}

/*
 * Enables this object's Animator timeDelay seconds after Start, so its animation begins late.
 */
using System.Collections; 
using UnityEngine;

public class delayerAnimator : MonoBehaviour
{
    public float timeDelay;


    void Start()
    {
        StartCoroutine(startAnimator());
    }

    void Update()
    {

    }

    private IEnumerator startAnimator()
    {
        yield return new WaitForSeconds(timeDelay);
        GetComponent<Animator>().enabled = true;
    }

 


}

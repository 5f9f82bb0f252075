using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boot loader
/// </summary>
public class BootLoaderSC : MonoBehaviour
{

    private void Awake()
    {
    }


    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(startAction());
    }

    private IEnumerator startAction()
    {
        yield return new WaitForSeconds(2.9f);
        SceneManager.LoadScene("ep1sc3_final");
    }

   
    private void OnDisable()
    {
        // Stops the pending scene load if the object is disabled before the delay ends.
        StopAllCoroutines();
    }
}

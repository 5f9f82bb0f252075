/*
 * On Awake, reads three saved story states from the game manager and applies them to this hero: it
 * ends the starving animation and activates the two companion objects when their keys are set.
 */
using UnityEngine;

public class HeroStateControl : MonoBehaviour {

    public GameObject flint;
    public GameObject catarina;

    void Awake () {
        if (MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            GetComponent<Animator>().SetBool("starving", false);
        }
        if (MYGameManager.instance.chekStateForKey("flintGetOnBoard"))
        {
            flint.SetActive(true);
        }
        if (MYGameManager.instance.chekStateForKey("catarinaGetOnBoard"))
        {
            catarina.SetActive(true);
        }

    }
}

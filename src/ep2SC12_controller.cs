/*
 * Runs a room where taking the "keystarpom" key blocks the exit until the fridge has been used to
 * drink blood. Start shows autoDial once, guarded by "autoDialLazareth". The first drink sets
 * "blodDrinked" and, after its dialogue, runs a timed swap to heroDrinking while screenIsFree is
 * false. Later drinks show nomoreblood.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ep2sc12_controller : MonoBehaviour
{
    public GameObject hero;
    public GameObject heroDrinking;

    // Start is called before the first frame update
    void Start()
    {
        if (!MYGameManager.instance.chekStateForKey("autoDialLazareth"))
        {
            MYGameManager.instance.setStateForKey("autoDialLazareth", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(autoDial, "0");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        // Only the span between taking the key and drinking shows smellBlood; otherwise the door
        // animates and loads ep2sc6_2.
        if (MYGameManager.instance.chekStateForKey("starpomKeyGet")&&!MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(smellBlood);
        }
        else
        {
            door.startAnimation();
            MYGameManager.instance.loadLevelName("ep2sc6_2");
        }
    }

    public void Activaterefreherator()
    {
        drinkBlood();
    }
    public void getSTARPOMkey()
    {
        // The key can be taken once; later calls do nothing.
        if (!MYGameManager.instance.chekStateForKey("starpomKeyGet"))
        {
            MYGameManager.instance.setStateForKey("starpomKeyGet", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(getkey, "0");
            MYGameManager.instance.inventory.pickInventoryItemSilence("keystarpom", false);
        }
    }

    void drinkBlood()
    {
        if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
        {
            MYGameManager.instance.setStateForKey("blodDrinked", true);
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(dBlood, "0");
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
        }
        else
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(nomoreblood, "0");
        }
    }
    void startSuperAction()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
        StartCoroutine(drinkBloodAnimat());
    }
    /// <summary>
    /// The drinking pose lasts 1.8 s, then the normal hero returns with "starving" cleared. The
    /// screen stays held another 1.5 s, 3.3 s in all, before the after dialogue is shown.
    /// </summary>
    IEnumerator drinkBloodAnimat()
    {
        hero.SetActive(false);
        heroDrinking.SetActive(true);
        MYGameManager.instance.screenIsFree = false;
        yield return new WaitForSeconds(1.8f);
        hero.SetActive(true);
        hero.GetComponent<Animator>().SetBool("starving",false);
        heroDrinking.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(after, "0");
    }

    public simpleAnim door;
    public Dialogues autoDial,needBlood, dBlood,after,getkey,nomoreblood,smellBlood;
}

/*
 * Runs a deck scene whose look is chosen in Start by googleComplete. When it is set, the scene
 * turns night: it sets the ocean animator, shows nightBack, hides light, tints clounds and plays
 * the sea sound. Otherwise it plays birds. Door 1 leads to ep2sc17 only after googleComplete.
 * Until keycommand_geted is set, interaction 0 plays a 3.2 s animation after its dialogue and then
 * gives the keycommand item.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ep2sc16_controller : MonoBehaviour
{
    public GameObject cat, catAnimated, nightBack, light;
    Color nightColor = new Color(0.300f, 0.255f, 0.368f, 1.0f);
    public Animator nightOcean;
    public AudioSource parotAud, catAud,sea,birds;
    public SpriteRenderer clounds,flag,myBB;
    // Start is called before the first frame update
    void Start()
    {
        if (MYGameManager.instance.chekStateForKey("googleComplete"))
        {
            nightOcean.SetBool("night", true);
            nightBack.SetActive(true);
            light.SetActive(false);
            clounds.color = nightColor;
            sea.Play();
        }
        else
        {
            birds.Play();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateDoor(int doorNumber)
    {
        if (doorNumber == 0)
        {
            MYGameManager.instance.loadLevelName("ep2sc14");
        }
        else
        {
            if (MYGameManager.instance.chekStateForKey("googleComplete"))
            {
                MYGameManager.instance.loadLevelName("ep2sc17");
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey);
            }
        }
    }

    public void GetKey()
    {
        MYGameManager.instance.textManager.showDialogueWithDialogues(chekKey);
    }

    public void interactWithNum(int num)
    {
        // Once keycommand_geted is set, both interactions do nothing, sounds included.
        if (!MYGameManager.instance.chekStateForKey("keycommand_geted"))
        {
            switch (num)
            {
                case 0:
                    catAud.Play();
                    MYGameManager.instance.textManager.showDialogueWithDialogues(chekCatarina);
                    MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
                    break;
                case 1:
                    parotAud.Play();
                    MYGameManager.instance.textManager.showDialogueWithDialogues(chekFlint);
                    break;
            }
        }
    }

    void startSuperAction()
    {
        MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
        StartCoroutine(startStarting());
    }

    /// <summary>
    /// The key interaction is hidden and screenIsFree is false while catAnimated plays.
    /// keycommand_geted and the item are given only after the 3.2 s wait.
    /// </summary>
    IEnumerator startStarting()
    {
        cat.SetActive(false);
        catAnimated.SetActive(true);
        key.ChangeActiveState(false);
        MYGameManager.instance.screenIsFree = false;
        yield return new WaitForSeconds(3.2f);
        cat.SetActive(true);
        catAnimated.SetActive(false);
        MYGameManager.instance.screenIsFree = true;
        MYGameManager.instance.setStateForKey("keycommand_geted", true);
        MYGameManager.instance.inventory.pickInventoryItemSilence("keycommand", false);
        MYGameManager.instance.textManager.showDialogueWithDialogues(catarina);
    }
    public Dialogues chekKey, chekFlint, chekCatarina,catarina;
    public InteractionItem key;
}

/*
 * Controls a generator view with a single removable fuse, plus the exits to ep2sc2 and ep2sc3_1.
 * "fuseInGenGeted" records whether the fuse is out. ActivateShit takes it out after a short spark
 * effect and also sets "fuseGeted2". The "shitmix" event puts it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ep2sc3_Controller : sceneControl {

    public  Dialogues chekShitNeedFuse;
    public Dialogues chekShit;
    public Dialogues chekShit2;
    public Dialogues MixShiit;
    public Dialogues MixReturnFuse;
    public GameObject bigShitl;
    public GameObject sparks;
    public InteractionItem fuse;
    public Dialogues needEngine;

    // Use this for initialization
    void Start () {
        if (!MYGameManager.instance.chekStateForKey("pompaActivated"))
        {
            MYGameManager.instance.replicas.activateNextPanicReplica();
        }
    }

    public void closeBigShit()
    {
        bigShitl.SetActive(false);
    }

    public void openBigShit()
    {
        bigShitl.SetActive(true);
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// doorNumber is not read, so every door leads to ep2sc2.
    /// </summary>
    public void ActivateDoor(int doorNumber)
    {
        MYGameManager.instance.loadLevelName("ep2sc2");
    }

    public void ActivateArrow()
    {
        MYGameManager.instance.loadLevelName("ep2sc3_1");
    }

    public void ActivateShit()
    {
        // While needEngine holds, touching only shows that dialogue. Otherwise the fuse can be
        // taken once, and further touches do nothing until it is returned.
        if (MYGameManager.instance.chekStateForKey("needEngine"))
        {
            MYGameManager.instance.textManager.showDialogueWithDialogues(needEngine);
            return;
        }
        if (!MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
        {
            fuse.ChangeActiveState(false);
            MYGameManager.instance.setStateForKey("fuseInGenGeted", true);
            MYGameManager.instance.setStateForKey("fuseGeted2", true);
            StartCoroutine(getFuseAnimate());
        }
    }

    private IEnumerator getFuseAnimate()
    {
        // Sparks show for half a second before the dialogue plays and the fuse enters the
        // inventory.
        sparks.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        MYGameManager.instance.textManager.showDialogueWithDialogues(chekShit);
        MYGameManager.instance.inventory.pickInventoryItemSilence("fuse",false);
        sparks.SetActive(false);
        yield return null;
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    void OnDisable()
    {
        base.OnDisable();
    }

    public override void eventInvoked(string eventName)
    {
        
        // Only acts while the fuse is out: the fuse item is restored, the flag is cleared and the
        // fuse leaves the inventory. If needEngine is set, steamactive is also turned on.
        if (eventName == "shitmix" && MYGameManager.instance.chekStateForKey("fuseInGenGeted"))
        {
            fuse.ChangeActiveState(true);
            MYGameManager.instance.setStateForKey("fuseInGenGeted", false);
            MYGameManager.instance.inventory.removeItemForName("fuse");
            if (MYGameManager.instance.chekStateForKey("needEngine"))
            {
                MYGameManager.instance.setStateForKey("steamactive", true);
                MYGameManager.instance.textManager.showDialogueWithDialogues(MixShiit);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(MixReturnFuse);
            }
        }
        // "shitmix1" only opens the close-up panel.
        if (eventName == "shitmix1")
        {
            openBigShit();
        }
    }

}

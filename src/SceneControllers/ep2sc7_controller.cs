/*
 * Runs the cat-in-the-pit scene. On the first visit Start shows an opening dialogue, and when it
 * completes a DialogShowComplete listener starts a 2.2-second cat animation that holds uiBlocker
 * and screenIsFree before the pit dialogue is shown. Every click handler returns early while
 * uiBlocker is set, and otherwise picks its dialogue from global state keys such as "blodDrinked"
 * and "catarinaGetOnBoard". The "catSasageMix" event leads through a second completion listener
 * into startCatReturn, which takes the sausage, sets "catarinaGetOnBoard" and grants "keykatarina"
 * after another timed animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SceneControllers
{
    public class ep2sc7_controller : sceneControl
    {
        public AudioSource mrrr;
        public AudioSource poster;
        public AudioSource catmad;
        /// <summary>
        /// True only while startStarting runs; each public click handler checks it and does nothing
        /// while it is set.
        /// </summary>
        private bool uiBlocker;
        public InteractStateObject catState;
        public Dialogues catBloodDial;
        public Dialogues catInPit;
        public Dialogues catInPitNormal;
        public Dialogues catInPitNormalHaveSosage;
        public Dialogues GetKey;
        public Dialogues BLOOD;
        public Dialogues pretyLadies;
        public Dialogues runducs;
        public Dialogues journals;
        public Dialogues kiri;
        public Dialogues catarinaEat;
        public InteractionItem catarinaOnCubric;
        public GameObject catarina;
        public GameObject catReturn;
        public List<Dialogues> objects;
        public List<Dialogues> errorObjects;
        // Use this for initialization
        private void Start()
        {
            uiBlocker = false;
            // The key is set before the dialogue starts, so later loads of this scene skip the
            // intro.
            if (!MYGameManager.instance.chekStateForKey("cat_animated"))
            {
                MYGameManager.instance.setStateForKey("cat_animated", true);
                startAutoDuial();
            }
        }

        // Update is called once per frame
        private void Update()
        {

        }
        private void startAutoDuial()
        {
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(catBloodDial, "0");
            // startSuperAction removes this listener as soon as it runs, so the animation starts
            // on the next dialogue completion and only once.
            MYGameManager.instance.textManager.DialogShowComplete.AddListener(startSuperAction);
        }

        private void startSuperAction()
        {
            // Unsubscribing first keeps later dialogue completions from restarting the animation.
            MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startSuperAction);
            StartCoroutine(startStarting());
        }

        private IEnumerator startStarting()
        {
            // uiBlocker and screenIsFree are held for the 2.2-second wait and released together
            // before catInPit is shown.
            uiBlocker = true;
            catState.Activate();
            catmad.Play();
            MYGameManager.instance.screenIsFree = false;
            yield return new WaitForSeconds(2.2f);
            MYGameManager.instance.screenIsFree = true;
            uiBlocker = false;
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(catInPit, "0");
            yield return null;
        }

        public void ActivateDoor(int doorNumber)
        {
            if (uiBlocker)
            {
                return;
            }
            MYGameManager.instance.loadLevelName("ep2sc6_1");
        }

        public void ventClicked()
        {
            if (uiBlocker)
            {
                return;
            }
            // There are three stages. Before "blodDrinked" the cat is hostile. After it, and
            // before "catarinaGetOnBoard", the cat asks for the sausage. Once "catarinaGetOnBoard"
            // is set, neither branch runs and the click does nothing.
            if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
            {
                catmad.Play();
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(catInPit, "0");
                return;
            }
            if (!MYGameManager.instance.chekStateForKey("catarinaGetOnBoard"))
            {
                catmad.Play();
                // When the sausage is already in the inventory, "cat_need_sosage" is not set;
                // without it, that flag is set after the dialogue is requested.
                if (MYGameManager.instance.inventory.itemsContains("sausage"))
                {
                    MYGameManager.instance.textManager.showDialogueWithDialogues(catInPitNormalHaveSosage);
                }
                else
                {
                    MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(catInPitNormal, "0");
                    MYGameManager.instance.setStateForKey("cat_need_sosage", true);
                }
            }
        }

        public void runducClicked()
        {
            if (uiBlocker)
            {
                return;
            }
            // The first click grants "lazarethKey" without the pickup notice and sets the flag, so
            // the key cannot be granted twice; later clicks fall through to objectClicked(0).
            if (!MYGameManager.instance.chekStateForKey("lazarethKeyGet"))
            {
                MYGameManager.instance.setStateForKey("lazarethKeyGet", true);
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(GetKey, "0");
                MYGameManager.instance.inventory.pickInventoryItemSilence("lazarethKey", false);
            }
            else
            {
                objectClicked(0);
            }
        }

        public void journalClicked()
        {
            if (uiBlocker)
            {
                return;
            }
            MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(journals, "0");
            if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialoguesTreee(pretyLadies, "0");
            }
        }

        /// <summary>
        /// code indexes errorObjects before "blodDrinked" and objects after it, so any index the
        /// scene uses must exist in both lists. Code 0, used by runducClicked, plays no poster
        /// sound; any higher code plays it.
        /// </summary>
        public void objectClicked(int code)
        {
            if (uiBlocker)
            {
                return;
            }
            if (code > 0)
            {
                poster.Play();
            }
            if (!MYGameManager.instance.chekStateForKey("blodDrinked"))
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(errorObjects[code]);
            }
            else
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(objects[code]);
            }
        }

        public void OnEnable()
        {
            base.OnEnable();
        }

        private void OnDisable()
        {
            base.OnDisable();
        }

        private void startCatReturn()
        {
            // Consumes the sausage, records the boarding state and swaps catarinaOnCubric for the
            // catReturn object before the return animation runs.
            MYGameManager.instance.textManager.DialogShowComplete.RemoveListener(startCatReturn);
            MYGameManager.instance.inventory.removeItemForName("sausage");
            MYGameManager.instance.setStateForKey("catarinaGetOnBoard", true);
            catarinaOnCubric.ChangeActiveState(false);
            catReturn.SetActive(true);
            StartCoroutine(catanimRet());
        }

        private IEnumerator catanimRet()
        {
            // Unlike startStarting, this leaves uiBlocker unchanged and clears only screenIsFree
            // for the 2.2 seconds; "keykatarina" is granted after catarinaEat is requested.
            MYGameManager.instance.screenIsFree = false;
            yield return new WaitForSeconds(2.2f);
            MYGameManager.instance.screenIsFree = true;
            MYGameManager.instance.textManager.showDialogueWithDialogues(catarinaEat);
            MYGameManager.instance.inventory.pickInventoryItemSilence("keykatarina", false);
            yield return null;
        }

        public override void eventInvoked(string eventName)
        {
            if (eventName == "mrrr")
            {
                mrrr.Play();
            }
            // kiri is shown first; startCatReturn runs when a dialogue next completes and then
            // removes itself.
            if (eventName == "catSasageMix")
            {
                MYGameManager.instance.textManager.showDialogueWithDialogues(kiri);
                MYGameManager.instance.textManager.DialogShowComplete.AddListener(startCatReturn);
            }
        }
    }
}

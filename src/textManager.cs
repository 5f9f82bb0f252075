/*
 * Runs the on-screen dialogue and message flow for an episode. It loads speaker names and avatar
 * sprites, steps a Dialogues object node by node, and passes lines to the TextBoxManager and
 * choices to the dialogueManager. MYGameManager.instance.screenIsFree works as a lock: dialogues
 * requested while it is false are queued, while an item description or hero message is kept as the
 * latest single value and replayed by screenWasFree. Display is re-entered through completion
 * listeners that remove themselves. nextEnd makes the call after the last node release the screen
 * and raise DialogShowComplete. prepareForEpispde must run first so userData and the sprite map
 * exist.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using System;
using System.Collections;
using Polyglot;

public class TextManager : MonoBehaviour
{
    /// <summary>
    /// Caller-supplied choice labels that replace the node's own choices while optionsMode is true.
    /// </summary>
    private List<string> optionsStr;
    private bool optionsMode;

    /// <summary>
    /// While true, plain lines are written into customText instead of the shared text box.
    /// </summary>
    private bool customMode;
    public Text customText;

    /// <summary>
    /// Shared by both error methods, so inventory and mix errors alternate their message variant
    /// together.
    /// </summary>
    private bool switchMixError;

    public dialogueManager dialogInterfaceManager;
    public TextBoxManager textInterfaceManager;
    public Text NameUser;
    public Image avatarRamka;
    public Image avatarUser;
    public Sprite ramkaSprite;
    public Sprite obvodkaSprite;

    /// <summary>
    /// Set while a choice panel is open, so answerChoosed knows to restore and hide the text box.
    /// </summary>
    private bool dificultDial;

    /// <summary>
    /// Set once the current node reports End(); the next Display call then closes the dialogue
    /// instead of showing text.
    /// </summary>
    private bool nextEnd;
    private bool dialInProcess;

    private Dialogues currentDialItem;
    /// <summary>
    /// FIFO queue of dialogues requested while the screen was busy, drained one at a time by
    /// checkQuene.
    /// </summary>
    private List<DialAndTree> dialQuene;
    private UsersInfo userData;

    /// <summary>
    /// Holds only the most recent description requested while the screen was busy; a newer request
    /// overwrites it.
    /// </summary>
    private nameDesc savedDescr;
    /// <summary>
    /// Latest hero message deferred while the screen was busy; empty means nothing is pending.
    /// </summary>
    private string errorMessage;
    public UnityEvent DialogShowComplete = new UnityEvent();

    /// <summary>
    /// Maps sprite names from the episode's UserIcons folder to sprites, looked up by the avatar
    /// names stored in userData.
    /// </summary>
    private Dictionary<string, Sprite> dictSprites = new Dictionary<string, Sprite>();

    public MyStringEvent trigeredEvent = new MyStringEvent();



    private void Start()
    {
        // errorMessage must be non-null because checkQuene reads its Length.
        errorMessage = string.Empty;
        customMode = false;
        dialInProcess = false;
        this.dialQuene = new List<DialAndTree>();
    }

    public void showDialogueWithCustomText(Text customTextIn, Dialogues dialForDisplay)
    {
        // If the screen is busy the request is dropped, not queued, so the custom text target is
        // never set.
        if (MYGameManager.instance.screenIsFree)
        {
            this.customMode = true;
            this.customText = customTextIn;
            this.showDialogueWithDialogues(dialForDisplay);
        }
    }

    public void prepareForEpispde(string epName)
    {
        // Expects Resources/UsersData/<epName>/userInfo as JSON matching UsersInfo; sprites come
        // from the sibling UserIcons folder.
        TextAsset textUserInfo = Resources.Load("UsersData/" + epName + "/userInfo") as TextAsset;
        dictSprites.Clear();

        string userInfoString = textUserInfo.text;
        userData = JsonUtility.FromJson<UsersInfo>(userInfoString);

        Sprite[] allAvatars = Resources.LoadAll<Sprite>("UsersData/" + epName + "/UserIcons");
        // Dictionary.Add throws on a repeated key, so sprite names within one episode must be
        // unique.
        foreach (var sprite in allAvatars)
        {
            dictSprites.Add(sprite.name, sprite);
        }
    }

    public void changeDoeAvatar()
    {
        // Overwrites the "UserIcons_0" entry with the "UserIcons_1" sprite for the rest of the
        // episode, or until prepareForEpispde reloads the map; both keys must already exist.
        dictSprites["UserIcons_0"] = dictSprites["UserIcons_1"];
    }

    public void ShowErrorInventoryMessage()
    {
        string key;
        // The first call uses the "_2" variant, the next uses "_1", and so on alternately.
        if (!switchMixError)
            key = "inventory_error_2";
        else
            key = "inventory_error_1";

        switchMixError = !switchMixError;
        string lang = Polyglot.Localization.Get(key);
        this.ShowTextMessageFromHero(lang);
    }

    public void ShowErrorMixMessage()
    {
        string key;
        if (!switchMixError)
            key = "mixable_error_2";
        else
            key = "mixable_error_1";

        switchMixError = !switchMixError;
        string lang = Polyglot.Localization.Get(key);
        this.ShowTextMessageFromHero(lang);
    }

    public void ShowTextMessage(string message)
    {
        Debug.Log(message);
    }

    public void ShowCenteredText(string message)
    {
        // Both "^" and a literal backslash-n sequence in the text become real line breaks.
        message = message.Replace("^", "\n");
        message = message.Replace("\\n", "\n");
        Debug.Log(message);
        this.textInterfaceManager.showTextWithCenterdmode(message, true);
    }

    public void ShowTextMessageFromHero(string message, string key)
    {
        // Only the newest deferred message survives; checkQuene shows it once the screen frees,
        // unless a queued dialogue or saved description comes first.
        if (!MYGameManager.instance.screenIsFree)
        {
            this.errorMessage = message;
            return;
        }

        this.errorMessage = string.Empty;
        MYGameManager.instance.screenIsFree = false;
        // itemPickedInfo frees the screen when the text box finishes and then unsubscribes itself.
        textInterfaceManager.TextBoxViewCompleted.AddListener(itemPickedInfo);

        NameUser.gameObject.SetActive(true);

        string messageTmp = message;

        
        
        string username = userData.UsernameForKey(key);
        string avatar = userData.AvatarForKey(key);
        
        // If the avatar name has no sprite, the previous avatar image stays on screen.
        if (dictSprites.ContainsKey(avatar))
        {
            avatarRamka.sprite = ramkaSprite;
            avatarUser.sprite = dictSprites[avatar];
            updateIconSize();
        }

        NameUser.text = username;
       

        dialogInterfaceManager.dialoguiePanel.SetActive(false);
        textInterfaceManager.textlines = new string[] { messageTmp};
        textInterfaceManager.ShowCurrentTextLines();
    }

    public void ShowTextMessageFromHero(string message)
    {
        // Speaks as user key "0".
        ShowTextMessageFromHero(message, "0");
    }

    public void showDialogueWithItem(dialogItem myItem)
    {
        this.dialogInterfaceManager.showDialogueWithItem(myItem);
    }

    /// <summary>
    /// Unlike the tree method, this does not check screenIsFree, so it takes the screen even while
    /// busy.
    /// </summary>
    public void showDialOtionsWithDialog(Dialogues dial, string tree, List<string> options)
    {
        MYGameManager.instance.screenIsFree = false;
        NameUser.gameObject.SetActive(true);
        this.currentDialItem = dial;
        currentDialItem.SetTree(tree);
        currentDialItem.Reset();

        this.nextEnd = false;
        this.optionsMode = true;
        this.optionsStr = options;

        this.Display();
    }

    public void showDialogueWithDialoguesTreee(Dialogues dial, string tree)
    {
        // A busy screen queues the request; screenWasFree replays it later with the same tree.
        if (MYGameManager.instance.screenIsFree)
        {
            MYGameManager.instance.screenIsFree = false;
            NameUser.gameObject.SetActive(true);
            this.currentDialItem = dial;
            currentDialItem.SetTree(tree);
            currentDialItem.Reset();


            this.nextEnd = false;

            this.Display();
        }
        else
        {
            this.dialQuene.Add(new DialAndTree(dial, tree));
        }
    }

    public void showDialogueWithDialogues(Dialogues dial)
    {
        this.showDialogueWithDialoguesTreee(dial, "0");
    }

    private void showDialogueWithDialAndTree(DialAndTree objDT)
    {
        this.showDialogueWithDialoguesTreee(objDT.dial, objDT.tree);
    }

    /// <summary>
    /// Returns false when a queued dialogue was started. Otherwise it replays a saved description,
    /// or else a pending hero message, and returns true.
    /// </summary>
    public bool screenWasFree()
    {
        return checkQuene();
    }

    bool checkQuene()
    {
        if (dialQuene.Count > 0)
        {
            // Removes the oldest entry first, so dialogues play in request order.
            DialAndTree objDT = dialQuene[0];
            dialQuene.RemoveAt(0);
            showDialogueWithDialAndTree(objDT);
            return false;
        }

        if (savedDescr != null)
        {
            this.showWithtextParametrs(savedDescr.name, savedDescr.descr, savedDescr.icon);
        }
        else if (errorMessage.Length > 0)
        {
            this.ShowTextMessageFromHero(errorMessage);
        }

        return true;
    }

    /// <summary>
    /// Advances the node and then renders it; answerShowed calls this after a plain line has been
    /// shown.
    /// </summary>
    public void Next()
    {
        currentDialItem.Next();
        Display();
    }

    public void eventWithStringKey(string key)
    {
        if(trigeredEvent != null)
        {
            trigeredEvent.Invoke(key);
        }
    }

    public void showWithtextParametrs(string name, string text, Sprite avatar)
    {
        if (MYGameManager.instance.screenIsFree)
        {
            MYGameManager.instance.screenIsFree = false;
            textInterfaceManager.TextBoxViewCompleted.AddListener(itemPickedInfo);
            savedDescr = null;

            // Description avatars use obvodkaSprite as their frame, while dialogue speakers use
            // ramkaSprite.
            avatarUser.sprite = avatar;
            avatarRamka.sprite = obvodkaSprite;
            updateIconSize();

            NameUser.text = name;
            // An empty or null name hides the name label entirely.
            if (string.IsNullOrEmpty(name))
            {
                NameUser.gameObject.SetActive(false);
            }
            else
            {
                NameUser.gameObject.SetActive(true);
            }

            textInterfaceManager.textlines = new string[] { text };
            textInterfaceManager.ShowCurrentTextLines();

            MYGameManager.instance.vibrate();
            MYGameManager.instance.audioManager.playPickUp();
        }
        else
        {
            savedDescr = new nameDesc();
            savedDescr.name = name;
            savedDescr.descr = text;
            savedDescr.icon = avatar;
        }
    }

    /// <summary>
    /// Paired with the AddListener calls in the hero-message and description paths; it releases the
    /// screen lock.
    /// </summary>
    void itemPickedInfo()
    {
        textInterfaceManager.TextBoxViewCompleted.RemoveListener(itemPickedInfo);
        MYGameManager.instance.screenIsFree = true;
    }

    /// <summary>
    /// Scales the avatar so its longer side fills 75% of the frame width, keeping the aspect ratio.
    /// For example, a 200x100 texture in a 150-wide frame gives sizeKoef 200/150 = 1.333, so the
    /// size becomes 112.5x56.25.
    /// </summary>
    public void updateIconSize()
    {
        var avatarRect = avatarUser.GetComponent<RectTransform>();
        var ramkaRext = avatarRamka.GetComponent<RectTransform>();
        var texSize = avatarUser.sprite.textureRect;

        avatarRect.pivot = new Vector2(0.5f, 0.5f);
        avatarRect.anchorMin = new Vector2(0.5f, 0.5f);
        avatarRect.anchorMax = new Vector2(0.5f, 0.5f);

        float rectSize = 0;
        if (texSize.width > texSize.height)
        {
            rectSize = texSize.width;
        }
        else
        {
            rectSize = texSize.height;
        }

        var sizeKoef = rectSize / ramkaRext.rect.width;
        var reductKoef = 0.75f;
        avatarRect.sizeDelta = new Vector2((texSize.width / sizeKoef) * reductKoef, (texSize.height / sizeKoef) * reductKoef);
        avatarUser.rectTransform.anchoredPosition = Vector2.zero;


    }

    public void Display()
    {
        // This branch runs on the call after the last node was shown. It resets the per-dialogue
        // modes before notifying listeners.
        if (this.nextEnd)
        {
            MYGameManager.instance.screenIsFree = true;
            if (this.customMode)
            {
                this.customText = null;
                this.customMode = false;
            }
            if (this.optionsMode)
            {
                this.optionsMode = false;
                this.optionsStr = null;
            }
            this.DialogShowComplete.Invoke();
            return;
        }

        // The node text and username are localization keys. The avatar name is looked up raw in
        // dictSprites.
        string textDial = Polyglot.Localization.Get(currentDialItem.GetCurrentDialogue());
        string username = Polyglot.Localization.Get(userData.UsernameForKey(currentDialItem.GetCurrentUserId()));
        string avatar = userData.AvatarForKey(currentDialItem.GetCurrentUserId());

        if (dictSprites.ContainsKey(avatar))
        {
            avatarRamka.sprite = ramkaSprite;
            avatarUser.sprite = dictSprites[avatar];
            updateIconSize();
        }

        NameUser.text = username;

        if (currentDialItem.HasTrigger())
        {
            eventWithStringKey(currentDialItem.GetTrigger());
        }

        // A binary node chooses its branch automatically from stateKeys, keyed by the node's
        // dialogue key, and is never shown to the player.
        if(currentDialItem.IsBinaryNode() && currentDialItem.GetChoices().Length > 0)
        {
            string keyDial = currentDialItem.GetCurrentDialogue();
            string[] tagsArr = currentDialItem.GetChoicesTags();
            if(tagsArr.Length > 0)
            {
                string key = "0";
                // On the first visit the key is absent, so it is recorded as false and tag "0" is
                // chosen. Every later visit finds it true and chooses tag "1".
                if (MYGameManager.instance.stateKeys.ContainsKey(keyDial))
                {
                    bool result = MYGameManager.instance.stateKeys[keyDial];
                    if (result)
                    {
                        key = "1";
                    }
                    else
                    {
                        key = "0";
                    }
                    
                }
                else
                {
                    MYGameManager.instance.stateKeys.Add(keyDial, false);
                }

                int index = 0;
                // The last matching tag wins, and index 0 is used if none match. For example, with
                // tags ["1","0"] the first visit picks index 1 and later visits pick index 0.
                for(int i = 0; i < tagsArr.Length; i++)
                {
                    if(tagsArr[i] == key)
                    {
                        index= i;
                    }
                }

                MYGameManager.instance.stateKeys[keyDial] = true;

                currentDialItem.NextBinaryChoiseForIndex(index);
                // Recurses to render the branch it moved to. The return skips the normal display
                // of the binary node.
                Display();
                return;
            }
            
        }

        

        string[] dialChoices = currentDialItem.GetChoices();
        if (this.optionsMode)
        {
            dialChoices = this.optionsStr.ToArray();
        }
        if (dialChoices.Length > 0)
        {
            // answerChoosed removes this listener itself, so each choice panel gets exactly one
            // subscription.
            this.dialogInterfaceManager.DialogClicked.AddListener(this.answerChoosed);
            if (textDial.Length > 0)
            {
                this.showDifficultDialog(dialChoices, textDial);
            }
            else
            {
                this.showDifficultDialog(dialChoices, string.Empty);
            }
        }
        else
        {
            if (this.customMode)
            {
                this.textInterfaceManager.showTextWithCustomText(textDial, this.customText);
                this.textInterfaceManager.TextBoxViewCompleted.AddListener(this.answerShowed);
            }
            else
            {

                this.dialogInterfaceManager.dialoguiePanel.SetActive(false);
                this.textInterfaceManager.textlines = new string[] { textDial };
                // answerShowed advances through Next when the player finishes this line, which
                // keeps the Display loop going.
                this.textInterfaceManager.TextBoxViewCompleted.AddListener(this.answerShowed);
                this.textInterfaceManager.ShowCurrentTextLines();
            }
        }

        // Showing the final node only sets the flag; the next Display call does the cleanup.
        if (currentDialItem.End())
        {
            this.nextEnd = true;
        }
    }

    private void showDifficultDialog(string[] choises, string header)
    {
        this.dificultDial = true;
        this.dialogInterfaceManager.showDialogWithArray(choises);
        // The choice panel stays hidden until the header finishes scrolling. canHideAfterShowing =
        // false keeps the header visible while the player chooses.
        this.dialogInterfaceManager.dialoguiePanel.SetActive(false);
        this.textInterfaceManager.textlines = new string[] { header};
        this.textInterfaceManager.TextScrollCompleted.AddListener(this.dialogHeadShowed);
        this.textInterfaceManager.canHideAfterShowing = false;
        this.textInterfaceManager.ShowCurrentTextLines();
    }

    private void dialogHeadShowed()
    {
        this.textInterfaceManager.TextScrollCompleted.RemoveListener(this.dialogHeadShowed);
        StartCoroutine(this.showDialogVariants());
    }

    private IEnumerator showDialogVariants()
    {
        // A 0.3 second pause after the header finishes scrolling, before the choices and line
        // appear.
        yield return new WaitForSeconds(0.3f);
        this.dialogInterfaceManager.dialoguiePanel.SetActive(true);
        this.dialogInterfaceManager.line.SetActive(true);
    }

    private void answerChoosed(int index)
    {
        // Reverses the changes made by showDifficultDialog so the text box can hide normally
        // again.
        if (this.dificultDial)
        {
            this.dialogInterfaceManager.line.SetActive(false);
            this.textInterfaceManager.canHideAfterShowing = true;
            this.textInterfaceManager.DisableTextbox();
            this.dificultDial = false;
        }
            this.dialogInterfaceManager.DialogClicked.RemoveListener(this.answerChoosed);
            // In options mode the dialogue is not advanced here. Only End() decides whether the
            // next Display closes it.
            if (!this.optionsMode)
            {
                // NextChoice receives the chosen choice string. The trigger checked afterwards
                // belongs to the node it moved to.
                currentDialItem.NextChoice(currentDialItem.GetChoices()[index]);
                if (currentDialItem.HasTrigger())
                {
                    eventWithStringKey(currentDialItem.GetTrigger());
                }
            }
            if (currentDialItem.End())
            {
                nextEnd = true;
            }
            Display();
    }

    private void answerShowed()
    {
            textInterfaceManager.TextBoxViewCompleted.RemoveListener(answerShowed);
            Next();
    }

}

/*
 * Drives a branching dialogue by showing the child buttons of dialogListParent as choices. After a
 * click, it hands the chosen question and reply to TextBoxManager, then shows the next choices
 * once TextBoxViewCompleted fires. Choices come either from a dialogItem tree, starting at its
 * roots, or from an array of localization keys whose clicks are reported through DialogClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
[System.Serializable]
public class MyIntEvent:UnityEngine.Events.UnityEvent<int>{}
public class dialogueManager : MonoBehaviour {
	public GameObject line;
	public TextBoxManager textboxManager;
	public GameObject dialoguiePanel;
	public MyIntEvent DialogClicked = new MyIntEvent();
	public Transform dialogListParent;
	private List<GameObject> dialogueButtons;
	private List<Text> dialogueTitles;
	public dialogItem currentDialogItem;
	private dialogQA currentQA;
	private bool currentDialogIsEmpty;
	public bool Isactive;

	void Start () {
		Isactive = false;
		dialogueButtons = new List<GameObject>();
		dialogueTitles = new List<Text>();
		int counter = 0;
		foreach(Transform button in dialogListParent){
			dialogueButtons.Add(button.gameObject);
			dialogueTitles.Add(button.GetChild(0).GetComponent<Text>());
			Button but = button.GetComponent<Button>();
			but.onClick.AddListener(() => {
				clickedButton(but);
			});
			// The button's index is kept as its tag string so clickedButton can parse it back.
			button.gameObject.tag = counter.ToString();
			counter += 1;
		}
	}

	private void updateInterface(){
		disableAllButtons();
		if (!currentDialogIsEmpty) {
			// Starting at -1 leaves counter at the last filled index; if it is still -1, the node
			// has no follow-ups and the dialogue ends.
			int counter = -1; 
			foreach (int i in currentQA.variants) {
				counter += 1;
				dialogQA qq = currentDialogItem.objects [i];
				dialogueTitles[counter].text = qq.quest;
				dialogueButtons[counter].SetActive(true);
			}
			if(counter == -1){
				completeDialog();
			}
		}
		else {
			// An empty current node means the tree is at its start, so the root choices are shown
			// and the panel is opened.
			Isactive = true;
			dialoguiePanel.SetActive(true);
			int counter = 0;
			foreach (int i in currentDialogItem.rootNumbers) {
				dialogQA qq = currentDialogItem.objects [i];
				dialogueTitles[counter].text = qq.quest;
				dialogueButtons[counter].SetActive(true);
				counter += 1;
			}
		}
	}
	private void updateInterfaceWithArray(string[] array){
		disableAllButtons();
		if (Isactive == false) {
			Isactive = true;
			dialoguiePanel.SetActive(true);
		}
		int counter = -1; 
		foreach (string bar in array) {
			counter += 1;
			string title = Polyglot.Localization.Get(bar);
			dialogueTitles[counter].text = "- " + title;
			dialogueButtons[counter].SetActive(true);
		}
		if(counter == -1){
			completeDialog();
		}
	}
	void Update () {
	
	}

	void completeDialog(){
		disableAllButtons();
		dialoguiePanel.SetActive(false);
		currentDialogIsEmpty = true;
		Isactive = false;
	}
	void disableAllButtons(){
		foreach(GameObject button in dialogueButtons){
			button.SetActive(false);
		}
	}
	
	public void showDialogueWithItem(dialogItem item){
		currentDialogItem = item;
		currentQA = null;
		currentDialogIsEmpty = true;
		dialogQA qq = currentDialogItem.objects [0];
		if (qq == null) {
			Debug.Log("dial.quest");
			Debug.Log(qq.quest);
		}
		updateInterface ();
	}

	public void clickedButton(Button button){
		// The tag set in Start gives the button's index; for example, the third child parses to 2.
		int number = int.Parse(button.tag);
		int qaIndex = 0;
		// Without a tree, the click is only reported by index, and the panel closes.
		if (currentDialogItem == null) {
			if(DialogClicked != null){
				DialogClicked.Invoke(number);
			}
			dialoguiePanel.SetActive(false);
			Isactive = false;
			return;
		}
		else {
			if(currentDialogIsEmpty == true){
				// At the start, the index picks among the root nodes; after that, it picks among
				// the current node's variants.
				qaIndex = currentDialogItem.rootNumbers [number];
			}
			else {
				qaIndex = currentQA.variants [number];
			}
			currentQA = currentDialogItem.objects[qaIndex];
			currentDialogIsEmpty = false;
			// An empty reply leaves only the question line, so the text box shows one line instead
			// of two.
			if(currentQA.responce.Length > 0){
				textboxManager.textlines = new string[2];
				textboxManager.textlines[1] = currentQA.responce;
			}
			else {
				textboxManager.textlines = new string[1];
			}
			textboxManager.textlines[0] = currentQA.quest;
			// answerShowed removes this listener again, so each click adds it once.
			textboxManager.TextBoxViewCompleted.AddListener(answerShowed);
			dialoguiePanel.SetActive(false);
			Isactive = false;
			textboxManager.ShowCurrentTextLines();
		  }
	}

	private void answerShowed(){
		textboxManager.TextBoxViewCompleted.RemoveListener(answerShowed);
		dialoguiePanel.SetActive(true);
		Isactive = true;
		updateInterface ();
	}

	public void closeDialogTpaed(){
	}
	public void showDialogWithArray(string[] array){
		showDialogWithArrayAndHeaderText (array, string.Empty);
	}
	public void showDialogWithArrayAndHeaderText(string[] array, string header){
		currentDialogItem = null;
		if (header.Length == 0) {
		}
		updateInterfaceWithArray (array);
	}
}

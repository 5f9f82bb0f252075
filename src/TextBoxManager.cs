using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using TMPro;
[System.Serializable]
public class MyStringEvent:UnityEngine.Events.UnityEvent<string>{}
public class TextBoxManager : MonoBehaviour
{
	// Reference to the main text component of the text box
	public TMP_Text m_TextComponent;

	private bool customMode;
	private bool centeredMode;
	private Text currentTextbox;
	private Text customTextBox;
	// Refefence to the variant text box
	public Text centeredText;
	// GObject to store variant Text
	public GameObject centeredTextparent;
	// GObject to store text box
	public GameObject textbox;
	// Reference to the standard text box
	public Text theText;
	// Text storage
	public TextAsset textfiles;
	public string[] textlines;

	public int CurrentLine;
	public int EndLine;

	public bool Isactive;
	public bool StopPlayerMovement;
	//check if doing some scrolling currently
	private bool IsTyping;
	private bool CancelTyping;
	//typewriter resolver data for PRO version
	private int totalVisibleCharacters1;
	private int visibleCount1;
	//Animation Speed
	public float TypeSpeed;
	//Observing class
	public UnityEvent TextBoxViewCompleted = new UnityEvent();
	public UnityEvent TextScrollCompleted = new UnityEvent();
	public bool canHideAfterShowing;


	void Start ()
	{ 
		customMode = false;
		canHideAfterShowing = true;
		// Set initial text
		if (textfiles != null) 
		{
			// Lines are split on '\n' only; files with CRLF endings keep a trailing '\r' on each
			// line.
			textlines = (textfiles.text.Split ('\n'));
		}
		// if selected last string as standard end line 
		if (EndLine == 0)
		{ 
			// EndLine 0 means show through the last line; if textfiles is null, textlines must
			// already be set here.
			EndLine = textlines.Length - 1;
		}
		//Init TextBox view
		if (Isactive)
		{
			EnableTextbox ();
		}
		else 
		{
			DisableTextbox ();
		}
	}
	//custom mode for text box will send text to custom text box
	public void showTextWithCustomText(string message,Text custText){
		customMode = true;
		currentTextbox = custText;
		showTextWithText (message);
	}
	public void showTextWithCenterdmode(string message, bool  centered){
		centeredMode = centered;
		if (centered) {
			currentTextbox = centeredText;
		} else {
			currentTextbox = theText;
		}
		showTextWithText (message);
	}
	private void showTextWithText(string message){
		
		CurrentLine = 0;
		textlines = new string[1];
		textlines[0] = message;
		EndLine = textlines.Length - 1;
		EnableTextbox ();

	}
	public void ShowTextMessage(string message){
		showTextWithCenterdmode (message, false);
	}
	public void ShowCurrentTextLines(){
		centeredMode = false;
		currentTextbox = theText;

		CurrentLine = 0;
		EndLine = textlines.Length - 1;
		EnableTextbox ();
	}

	//custom button action for dialogue and textbox manager;
	public void nextButtonTaped(){
		//if text not loading now
		if (IsTyping == false) {
			// Idle tap advances a line; past EndLine the box hides and TextBoxViewCompleted fires
			// only when canHideAfterShowing is set.
			CurrentLine += 1;
			//if we finished reading text we should go disable text box
			if (CurrentLine > EndLine) {
				customMode = false;
				//check if text box need to be disableds
				if (canHideAfterShowing == true) {
					DisableTextbox ();
					TextBoxViewCompleted.Invoke();
				}
			} else { 
				// Only the first line uses the TextMeshPro typewriter; later lines type into
				// currentTextbox.
				StartCoroutine (TextScroll (textlines [CurrentLine]));
			}
		}
		else if (IsTyping == true && CancelTyping == false) { 
			//if not complete loading text we show it finally
			customMode = false;

			// The running coroutine sees this on its next loop check, writes out the full line and
			// raises TextScrollCompleted.
			CancelTyping = true;
		}
	}

	private IEnumerator TextScroll (string lineoftext)
	{
		// The loop stops one letter early; the last letter appears only through the full
		// assignment below, e.g. "abc" types "a", "b", then shows "abc".
		int letter = 0;
		currentTextbox.text = "";
		IsTyping = true;
		CancelTyping = false;

		//Loading text with TextScroll method
		while (IsTyping  && !CancelTyping  && (letter < lineoftext.Length - 1)) {
			//loading text for text box				
			currentTextbox.text += lineoftext [letter];
			letter += 1;
				// TypeSpeed is seconds per letter: 0.05 over a 20-letter line takes about one
				// second.
				yield return new WaitForSeconds (TypeSpeed);
		}

		currentTextbox.text = lineoftext;
		TextScrollCompleted.Invoke ();
		IsTyping = false;
		CancelTyping = false;
	}

	private IEnumerator TextScrollInPRO (string lineoftext)
	{
		
		// Force and update of the mesh to get valid information. Without this bit of code, you may not get accurate information about the number of characters in the mesh.
		m_TextComponent.text = lineoftext;
		m_TextComponent.ForceMeshUpdate();

		TMP_TextInfo textInfo = m_TextComponent.textInfo;
		int totalVisibleCharacters = textInfo.characterCount; // Get # of Visible Character in text object
		int visibleCount = 0;

		//Loading text with coroutines
		IsTyping = true;
		CancelTyping = false;
		// One character per frame, ignoring TypeSpeed; the <= lets the count reach the total, e.g.
		// 3 characters show 0, 1, 2, 3 over four frames.
		while (IsTyping  && !CancelTyping  && visibleCount <= totalVisibleCharacters)
		{
			m_TextComponent.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?
			visibleCount += 1; 
			yield return new WaitForEndOfFrame();
		}
		//complete view
		m_TextComponent.maxVisibleCharacters = totalVisibleCharacters;
		TextScrollCompleted.Invoke ();
		IsTyping = false;
		CancelTyping = false;
	}

	/// <summary>
	/// Shows the text box.
	/// </summary>
	public void ShowTextBox()
	{
		// In custom mode no panel is activated; the caller's Text is used as given.
		if (!customMode) {
			if (centeredMode) {
				centeredTextparent.SetActive(true);
			}
			else {
				textbox.SetActive (true);
			}
		}
		Isactive = true;
	}
	//start text loading and text box enable
	public void EnableTextbox()
	{
		ShowTextBox ();
		// Centered and custom modes show the first line at once with no typewriter, yet still raise
		// TextScrollCompleted.
		if (centeredMode || customMode) {
			
				currentTextbox.text = textlines [0];
				TextScrollCompleted.Invoke ();
				IsTyping = false;
				CancelTyping = false;
			
		}
		else {
			// Starts the routine that controls the typewriter effect for the text box.
			StartCoroutine (TextScrollInPRO (textlines [CurrentLine]));
		}
	}
	public void FadeTextbox(){
		
	}
	//disbale text box and clear fields
	public void DisableTextbox()
	{
		if (centeredMode) {
			centeredTextparent.SetActive (false);
		}
		else {
			textbox.SetActive (false);
		}
		Isactive = false;
	}
	//reload text file
	public void ReloadScript(TextAsset theText)
	{
		// A null asset leaves textlines unchanged.
		if (theText != null)
		{
			textlines = new string[1];
			textlines = (theText.text.Split ('\n'));
		}
	}
}

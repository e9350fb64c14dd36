/*
 * Runs a typing challenge in which a sentence of random words is shown above the player, who must
 * type it letter by letter. GenerateExorcism resets progress, builds exoString and finds the first
 * word. Each Update fades the canvas according to canWrite and matches typed input against the
 * next character. It skips spaces to reach the next word through FindCurrentWord and refreshes
 * four Text fields: the sentence, the typed prefix, the current word and its typed part. Once the
 * whole string is typed, every Update with canWrite true calls Damage on the object named Monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Exorcism : MonoBehaviour
{		
	public Text exoObject;
	public Text exoCompleteObject;
	public Text wordObject;
	public Text wordCompleteObject;
	public float wordGroupOffset = 40f;
	public RectTransform wordRect;
	public RectTransform wordCompleteRect;
	public RectTransform wordGroup;
	public GameObject playerSprite;
	public CanvasGroup textCanvas;

	public AudioClip sfx_type;

	private string exoString = string.Empty;
	private string exoCompleteString = string.Empty;
	private int currentChar = 0;
	private int wordStartIndex = 0;
	private int wordEndIndex = 0;
	public bool canWrite = false;
	private AudioSource audioType;
	
	ArrayList availableWords = new ArrayList ();
	
	void Awake ()
	{
		FillWords ();
	
		audioType = this.gameObject.AddComponent<AudioSource> ();
		audioType.clip = sfx_type;
	}

	/// <summary>
	/// Fills the pool once, with words of 3 to 10 letters that wordLenghtRange selects from.
	/// </summary>
	void FillWords ()
	{		
		availableWords.Add ("sit");
		availableWords.Add ("ius");
		availableWords.Add ("vel");
		availableWords.Add ("duo");
		availableWords.Add ("nec");
		availableWords.Add ("est");
		availableWords.Add ("sea");
		availableWords.Add ("veri");
		availableWords.Add ("meis");
		availableWords.Add ("quas");
		availableWords.Add ("tota");
		availableWords.Add ("dico");
		availableWords.Add ("enim");
		availableWords.Add ("case");
		availableWords.Add ("lorem");
		availableWords.Add ("brute");
		availableWords.Add ("liber");
		availableWords.Add ("ipsum");
		availableWords.Add ("dolor");
		availableWords.Add ("mundi");
		availableWords.Add ("novum");
		availableWords.Add ("quando");

		availableWords.Add ("audiam");
		availableWords.Add ("causae");
		availableWords.Add ("timeam");
		availableWords.Add ("consul");
		availableWords.Add ("postea");
		availableWords.Add ("tation");
		availableWords.Add ("aliquip");
		availableWords.Add ("inermis");
		availableWords.Add ("iuvaret");
		availableWords.Add ("habemus");
		availableWords.Add ("equidem");
		availableWords.Add ("nostrum");
		availableWords.Add ("vidisse");
		availableWords.Add ("albucius");
		availableWords.Add ("mentitum");
		availableWords.Add ("perpetua");
		availableWords.Add ("detracto");
		availableWords.Add ("placerat");
		availableWords.Add ("pertinax");
		availableWords.Add ("inimicus");
		availableWords.Add ("explicari");
		availableWords.Add ("urbanitas");
		availableWords.Add ("convenire");
		availableWords.Add ("iracundia");
		availableWords.Add ("expetenda");
		availableWords.Add ("partiendo");
		availableWords.Add ("sapientem");
		availableWords.Add ("elaboraret");
		availableWords.Add ("voluptaria");
		availableWords.Add ("incorrupte");
		availableWords.Add ("occurreret");
		availableWords.Add ("omittantum");
		availableWords.Add ("scribentum");
		availableWords.Add ("intellegat");
	}
	
	/// <summary>
	/// wordLenghtRange holds inclusive minimum and maximum lengths, so (4, 5) matches 14 words.
	/// wordCount must not exceed the match count, since each pick is removed.
	/// </summary>
	public void GenerateExorcism (int wordCount, Vector2 wordLenghtRange, int fontSize)
	{		
		exoString = string.Empty;
		exoCompleteString = string.Empty;
		exoObject.text = string.Empty;
		exoCompleteObject.text = string.Empty;
		wordObject.text = string.Empty;
		wordCompleteObject.text = string.Empty;
		currentChar = 0;
		wordStartIndex = 0;
		wordEndIndex = 0;
		exoObject.fontSize = fontSize;
		exoCompleteObject.fontSize = fontSize;
		
		ArrayList filteredArray = new ArrayList ();
		foreach (string s in availableWords) {
			if (s.Length >= wordLenghtRange.x && s.Length <= wordLenghtRange.y) {
				filteredArray.Add (s);
			}
		}
		for (int i = 0; i < wordCount; i++) {
			int randomWord = Random.Range (0, filteredArray.Count);
			exoString += filteredArray [randomWord];
			filteredArray.RemoveAt (randomWord);
			if (i == 0) {
				exoString = char.ToUpper (exoString [0]) + exoString.Substring (1);
			}
			// Every word, the last included, gets a trailing space, so the sentence counts as
			// finished only after that space is skipped.
			exoString += " ";
		}

		exoObject.text = exoString;
		exoCompleteObject.text = string.Empty;
		wordObject.text = string.Empty;
		wordCompleteObject.text = string.Empty;

		FindCurrentWord ();
	}
	
	void Update ()
	{
		wordGroup.anchoredPosition = new Vector2 (playerSprite.transform.position.x, playerSprite.transform.position.y + wordGroupOffset);
		wordCompleteRect.sizeDelta = wordRect.sizeDelta;
		
		if (canWrite) {
			textCanvas.alpha += 0.1f;
		} else {
			textCanvas.alpha -= 0.1f;
		}
		textCanvas.alpha = Mathf.Clamp01 (textCanvas.alpha);
		
		if (!canWrite) {
			return;
		}
		
		if (currentChar >= exoString.Length) {
			GameObject.Find ("Monster").GetComponent<Monster>().Damage ();
		} else {
			string letter = exoString [currentChar].ToString ();
			// Spaces need no key: one is skipped per frame, and the next word begins after it.
			if (letter == " ") {
				currentChar++;
				wordStartIndex = currentChar;
				FindCurrentWord ();
			} else {
				// The match ignores case; Input.inputString holds every character typed this
				// frame, so two keys in one frame match nothing.
				if (Input.inputString.ToLower () == letter.ToLower ()) {
					audioType.Play ();
					exoCompleteString = exoString.Substring (0, currentChar + 1);
					currentChar++;
				}

				exoObject.text = exoString;
				exoCompleteObject.text = exoCompleteString;
				// Cuts out the current word: with exoString "Lorem ipsum ", a start of 6 and an
				// end of 11 give "ipsum " and then "ipsum".
				wordObject.text = exoString.Substring (wordStartIndex).Remove (wordEndIndex - wordStartIndex);
				// Typed part of the current word, empty until its first letter is typed.
				if (exoCompleteString.Length > wordStartIndex) {
					wordCompleteObject.text = exoCompleteString.Substring (wordStartIndex);
				} else {
					wordCompleteObject.text = string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets wordEndIndex to the first space at or after wordStartIndex, as an exclusive end, or to
	/// the string length when none is found.
	/// </summary>
	void FindCurrentWord ()
	{
		for (int i = wordStartIndex; i < exoString.Length; i++) {
			if (exoString [i].ToString () == " ") {
				wordEndIndex = i;
				return;
			}
		}
		wordEndIndex = exoString.Length;
	}
}

/*
 * Applies the font, size, line spacing, horizontal overflow and string stored under textKey to the
 * sibling Text. It uses the system language key each time the object is enabled, and callers can
 * pass another key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class LocalizedText : MonoBehaviour {
	
	[SerializeField] private LocalizedTextManager.TextKey textKey;
	private Text text;

	public void Awake(){
		// Awake runs before OnEnable, so text is set before the first SetLocalizedData call.
		text = GetComponent<Text>();
	}

	void OnEnable () {
		var languageKey = GameConstants.GetSystemLanguageKey ();
		SetLocalizedData (languageKey);
	}

	void OnDisable () {
	}


	public void SetLocalizedData (string languageKey) {
		var data = LocalizedTextManager.GetInstance ().GetLocalizedData (languageKey);
		var textData = data.GetTextData (textKey);
		text.text = textData.text;
		text.font = data.font;
		text.fontSize = textData.size;
		text.lineSpacing = textData.lineSpace;
		text.horizontalOverflow = textData.horizontalWrapMode;
	}
}

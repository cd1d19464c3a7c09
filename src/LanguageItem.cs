/*
 * Two-button language switch: ChangeLanguage sets Localization.language, then colors the chosen
 * button active and the other inactive.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour
{
	public Color activeColor;
	public Color unactiveColor;
	public UIButton vietBtn;
	public UIButton engBtn;

	void Start()
	{
		ChangeLanguage (Localization.language);
		EventDelegate.Add (vietBtn.onClick, () => {
			ChangeLanguage ("VN");
		});
		EventDelegate.Add (engBtn.onClick, () => {
			ChangeLanguage ("US");
		});
	}

	void ChangeLanguage(string language)
	{
		Localization.language = language;
		// Any code other than "VN" highlights the English button, and that includes the starting
		// language read in Start.
		if (language.Equals ("VN")) {
			vietBtn.defaultColor = activeColor;
			engBtn.defaultColor = unactiveColor;
		} else {
			vietBtn.defaultColor = unactiveColor;
			engBtn.defaultColor = activeColor;
		}
	}
}

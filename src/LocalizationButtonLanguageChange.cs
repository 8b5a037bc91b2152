/*
 * Saves the chosen language as a preference and, if the fade allows, reloads the main menu to
 * apply it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LocalizationButtonLanguageChange : MonoBehaviour {
	public LanguageListGameSupport lanCode;
	private string lanCodeString;

    public FadeController fade;

    void Start () {
		lanCodeString = lanCode.ToString();
		// Underscores in the enum name become hyphens before the code is stored.
		lanCodeString = lanCodeString.Replace('_', '-');
	}

	public void Push() {
		Localization.lanMan = null;
		PrefManager.SetPref(PrefManager.Language, lanCodeString);
        // When FadeController.isClose is false, the preference is still saved but no scene switch
        // starts.
        if (FadeController.isClose)
        {
            StartCoroutine(fade.StartSwitch(SceneSwitcher.mainMenuSceneName));
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class text_scr : MonoBehaviour {

    public static LanguageManager lanMan;

    public string name;

    /// <summary>
    /// The first instance picks the system language when supported and no language is saved, and
    /// caches the manager for all others.
    /// </summary>
    void Start() {
        if(lanMan == null) {
            lanMan = LanguageManager.Instance;
            string currentSystemLanguage = lanMan.GetSystemLanguageEnglishName();

            if(!PrefManager.HasPref(PrefManager.Language) && lanMan.IsLanguageSupportedEnglishName(currentSystemLanguage)) {
                lanMan.ChangeLanguage(lanMan.GetSupportedSystemLanguageCode());
            }
        }

        GetComponent<Text>().text = lanMan.GetTextValue(name);
    }
}

/*
 * Fills a label with the translated string named by its enum value, and sets a TextMeshPro label's
 * font, material and text direction for the current language. The first instance to start sets up
 * the static LanguageManager: it applies the saved language, or on first run picks the system
 * language and saves its code. It then caches the font asset, the material path prefix and the
 * right-to-left flag that later instances reuse. Init runs the same setup on demand, and the init
 * flag makes the per-label work happen once.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;

public class Localization : MonoBehaviour {
    public static TMP_FontAsset fontAsset = null;

    public static string materialPath = string.Empty;
    public static string fontName = string.Empty;

    public static LanguageManager lanMan;

    public enum NameList {
        MainMenu_Play,
        MainMenu_Settings,
        MainMenu_Authors,
        MainMenu_Other,
        MainMenu_Exit,
        MainMenu_Back,
        MainMenu_Settings_Music,
        MainMenu_Settings_Effect,
        MainMenu_Settings_Language,
        MainMenu_About_Head,
        MainMenu_About_Design,
        MainMenu_About_Music,
        Choose_Advice_SpecialLevel,
        Choose_Difficult,
        Choose_Difficult_Unreal,
        Choose_Difficult_Hard,
        Choose_Difficult_Normal,
        Choose_Difficult_Easy,
        Choose_Level_Name,
        Choose_Level_Scores,
        Choose_Reward,
        Magazine_Advice_MaxLevel,
        Magazine_Advice_IncSpeed,
        Magazine_Advice_IncDamage,
        Magazine_Advice_IncAllSpeed,
        Magazine_Advice_IncAllDamage,
        Magazine_Advice_IncAll,
        Magazine_Advice_NotEnoughtExp,
        Magazine_Advice_NotEnoughtMoney,
        Game_Autosave,
        Game_Bonus,
        Game_DD_Activate,
        Game_DA_Activate,
        Game_Start_At,
        Game_Start_Press,
        Game_Menu_Resume,
        Game_Menu_Restart,
        Game_Menu_Load,
        Game_Win_Money,
        Game_Win,
        Game_Lose,
        Game_Advice_Exp,
        Game_Advice_Air,
        RateGame,
        SpecialOffer,
        GrandOffer,
        FenomenalOffer
    }

    /// <summary>
    /// The enum member's name is the lookup key, so renaming a member changes which translation is
    /// fetched.
    /// </summary>
    public NameList name;
    private bool init = false;

    public static bool isReverce = false;

    void Start() {
        if(!init) {
            // lanMan doubles as a once-per-app flag, so only the first instance does the language
            // and font setup.
            if(lanMan == null) {
                isReverce = false;
                lanMan = LanguageManager.Instance;
                string currentSystemLanguage = string.Empty;

                if(!PrefManager.HasPref(PrefManager.Language)) {
                    // A Faroese system language is handled apart and gets the English code.
                    if(!lanMan.GetSystemLanguageEnglishName().Equals("Faroese")) {
                        currentSystemLanguage = lanMan.GetSystemLanguageEnglishName();

                        if(lanMan.IsLanguageSupportedEnglishName(currentSystemLanguage)) {
                            lanMan.ChangeLanguage(lanMan.GetSupportedSystemLanguageCode());
                        }

                        // The code is saved whether or not the support check above passed, so the
                        // next run takes the saved-language branch.
                        PrefManager.SetPref(PrefManager.Language, lanMan.GetSupportedSystemLanguageCode());

                    } else {
                        currentSystemLanguage = "English";

                        if(lanMan.IsLanguageSupportedEnglishName(currentSystemLanguage)) {
                            lanMan.ChangeLanguage(LanguageListGameSupport.en.ToString());
                        }

                        PrefManager.SetPref(PrefManager.Language, LanguageListGameSupport.en.ToString());
                    }
                } else {
                    lanMan.ChangeLanguage(PrefManager.GetStringPref(PrefManager.Language));
                }

                // Font_name and RTL are read like any other translated entry. Right-to-left is
                // turned on only when RTL is exactly "YES".
                fontName = lanMan.GetTextValue("Font_name");
                if(lanMan.GetTextValue("RTL").Equals("YES")) {
                    isReverce = true;
                }

                fontAsset = (TMP_FontAsset)Resources.Load("Fonts/Font/" + fontName, typeof(TMP_FontAsset));
                // The prefix ends with a space so a style name can be appended; for a font "Arial"
                // and style "Outline" this gives "Fonts/Font/Arial/Arial Outline".
                materialPath = "Fonts/Font/" + fontName + "/" + fontName + " ";
            }
            // A legacy UI Text has no TextMeshPro font or material: it takes the string alone.
            if(GetComponent<TMP_Text>() == null) {
                GetComponent<UnityEngine.UI.Text>().text = lanMan.GetTextValue(name.ToString());
                init = true;
                return;
            }
            string t_materialName = string.Empty;

            // The current material name is expected to be the font name, a space and a style.
            // Stripping the font name and Unity's " (Instance)" suffix turns "Arial Outline
            // (Instance)" into "Outline", which is then loaded from the new font's folder.
            t_materialName = GetComponent<TextMeshProUGUI>().fontMaterial.name.Replace(GetComponent<TextMeshProUGUI>().font.name + " ", string.Empty);
            t_materialName = t_materialName.Replace(" (Instance)", string.Empty);

            GetComponent<TMP_Text>().font = fontAsset;
            GetComponent<TMP_Text>().fontMaterial = (Material)Resources.Load(materialPath + t_materialName, typeof(Material));
            GetComponent<TMP_Text>().text = lanMan.GetTextValue(name.ToString());
            GetComponent<TMP_Text>().isRightToLeftText = isReverce;
            init = true;
        }
    }

    /// <summary>
    /// Start sets init at the end of either branch, so calling Init before the engine calls Start
    /// does the work only once.
    /// </summary>
    public void Init() {
        Start();
    }
}

using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects from the game's own classes and wires their fields and buttons as
/// the scene would. Only the objects the scripts look up or are wired to, or that a job shows.
/// </summary>
public static partial class Scenes
{
    public static Action Build(string scene)
    {
        switch (scene)
        {
            case "first_scene": return FirstScene;
            case "main_menu": return MainMenu;
            default: return null;
        }
    }

    // ---- helpers ----
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).AddComponent<TextMeshProUGUI>();
        t.font = (TMP_FontAsset)Resources.Load("Fonts/Font/LiberationSans SDF", typeof(TMP_FontAsset));
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, Action click, bool active = true)
    {
        var b = UI(name, parent, active).AddComponent<Button>();
        b.gameObject.AddComponent<Image>();
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>A button with a localized label: its text child carries Localization and the
    /// button mirrors it for right-to-left languages.</summary>
    public static Button Btn(string name, Transform parent, Action click, Localization.NameList key, bool active = true)
    {
        var b = Btn(name, parent, click, active);
        b.gameObject.AddComponent<ReverseText>();
        Label("Text", b.transform).gameObject.AddComponent<Localization>().name = key;
        return b;
    }

    /// <summary>A parent Animator whose bool moves a panel on screen when set and back off when
    /// cleared, as the scene's clips do (0.5 s).</summary>
    public static void Slide(Animator animator, string parameter, Transform panel, Vector3 shown, Vector3 hidden)
    {
        animator.AddClipEvent(parameter, true, 0f, a => panel.localPosition = shown);
        animator.AddClipEvent(parameter, false, 0.5f, a => panel.localPosition = hidden);
    }

    public static Camera MainCamera(float size = 5f)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>The scene's fade: its close clip ends by calling FadeController.Ok().</summary>
    public static FadeController Fade(Transform parent, bool playMusic, string music, float timeAnimate = 1f)
    {
        var go = UI("Fade", parent);
        go.AddComponent<Image>();
        go.AddComponent<Animator>().AddClipEvent("Close", true, 0.5f, a => a.GetComponent<FadeController>().Ok());
        var fade = go.AddComponent<FadeController>();
        fade.playMusic = playMusic;
        fade.timeAnimate = timeAnimate;
        go.AddComponent<AudioContainer>().audio = new List<AudioClip> { (AudioClip)Resources.Load("Sounds/" + music, typeof(AudioClip)) };
        return fade;
    }

    /// <summary>The objects the boot scene keeps across loads, made when the host starts at another scene.</summary>
    public static void Persistent()
    {
        var music = Obj("Sound Track");
        var source = music.AddComponent<AudioSource>();
        source.loop = true;
        source.enabled = false;
        music.AddComponent<Animator>();
        music.AddComponent<AudioInterfaceController>();
        Obj("fps_Controller").AddComponent<fps_Controller>();
        if (Engine.SceneName != "first_scene")
        {
            UnityEngine.Object.DontDestroyOnLoad(music);
            UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("fps_Controller"));
        }
    }

    // ---- first_scene: the title, sign-in, then the main menu ----
    static void FirstScene()
    {
        MainCamera();
        var canvas = UI("Canvas", null);
        var title = UI("title", canvas.transform, false);
        title.AddComponent<Image>();
        var fade = Fade(canvas.transform, false, "menu");

        Persistent();
        var load = Obj("LoadGame").AddComponent<LoadGame>();
        load.fade = fade;
        load.title = title;
    }

    // ---- main_menu: Play, settings (music, effects, language), cloud, authors, links, exit ----
    static void MainMenu()
    {
        MainCamera();
        var canvas = UI("Canvas", null);
        var panels = canvas.AddComponent<Animator>();
        var fade = Fade(canvas.transform, true, "menu");
        // Every button's click also replays the click sound, whose object is enabled anew.
        var clickSound = UI("Click", canvas.transform, false);
        var effect = clickSound.AddComponent<AudioEffectManager>();
        effect.source = clickSound.AddComponent<AudioSource>();
        effect.container = clickSound.AddComponent<AudioContainer>();
        effect.container.audio = new List<AudioClip> { (AudioClip)Resources.Load("Sounds/click", typeof(AudioClip)) };
        Func<Action, Action> sound = click => () => { clickSound.SetActive(false); clickSound.SetActive(true); click(); };
        Vector3 left = new Vector3(-1280, 0, 0), right = new Vector3(1280, 0, 0);

        var settingsPanel = UI("Settings", canvas.transform);
        settingsPanel.transform.localPosition = right;
        var settings = settingsPanel.AddComponent<settings_menu_controller>();

        var main = UI("Main", canvas.transform);
        var menu = main.AddComponent<main_menu_controller>();
        menu.fade = fade;
        menu.settings = settings;
        Btn("Play", main.transform, sound(menu.continueGame), Localization.NameList.MainMenu_Play);
        Btn("Settings", main.transform, sound(menu.callSettingsMenu), Localization.NameList.MainMenu_Settings);
        Btn("Cloud", main.transform, sound(menu.callCloudMenu));
        Btn("Authors", main.transform, sound(menu.callAuthorsMenu), Localization.NameList.MainMenu_Authors);
        Btn("Leaderboard", main.transform, sound(menu.ShowLeaderboardUI));
        Btn("Other", main.transform, sound(menu.OtherGames), Localization.NameList.MainMenu_Other);
        Btn("Exit", main.transform, sound(menu.ExitApp), Localization.NameList.MainMenu_Exit);

        var music = Btn("Music", settingsPanel.transform, sound(settings.muteMusic), Localization.NameList.MainMenu_Settings_Music);
        settings.sound = UI("sound", music.transform).AddComponent<Image>();
        settings.sound_off = UI("sound_off", music.transform, false).AddComponent<Image>();
        var effects = Btn("Effect", settingsPanel.transform, sound(settings.muteEffect), Localization.NameList.MainMenu_Settings_Effect);
        settings.effect = UI("effect", effects.transform).AddComponent<Image>();
        settings.effect_off = UI("effect_off", effects.transform, false).AddComponent<Image>();
        Btn("Language", settingsPanel.transform, sound(settings.ButtonLanguage), Localization.NameList.MainMenu_Settings_Language);
        Btn("Back", settingsPanel.transform, sound(settings.backToMainMenu), Localization.NameList.MainMenu_Back);
        settings.canvas = panels;
        var languages = UI("Languages", settingsPanel.transform, false);
        settings.languagePanel = languages.AddComponent<Animator>();
        foreach (LanguageListGameSupport code in Enum.GetValues(typeof(LanguageListGameSupport)))
        {
            var button = UI(code.ToString(), languages.transform).AddComponent<LocalizationButtonLanguageChange>();
            button.lanCode = code;
            button.fade = fade;
            var b = button.gameObject.AddComponent<Button>();
            b.onClick.AddListener(sound(button.Push));
        }

        var cloud = UI("Cloud", canvas.transform);
        cloud.transform.localPosition = right;

        var authors = UI("Authors", canvas.transform);
        authors.transform.localPosition = right;
        var about = authors.AddComponent<AboutMenuController>();
        about.canvas = panels;
        // The panel's titles: a legacy UI text through text_scr and the add-on's own LocalizedText.
        var title = UI("Title", authors.transform);
        title.AddComponent<Text>();
        title.AddComponent<text_scr>().name = "MainMenu_Authors";
        var subtitle = UI("Subtitle", authors.transform);
        subtitle.AddComponent<Text>();
        subtitle.AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "MainMenu_About_Music";
        Btn("Head", authors.transform, sound(about.HeadButton), Localization.NameList.MainMenu_About_Head);
        Btn("Designer", authors.transform, sound(about.DesignerButton), Localization.NameList.MainMenu_About_Design);
        Btn("Audio", authors.transform, sound(about.AudioButton), Localization.NameList.MainMenu_About_Music);
        Btn("Promo", authors.transform, sound(about.CallPromoBB));
        Btn("Back", authors.transform, sound(about.backToMainMenu), Localization.NameList.MainMenu_Back);

        foreach (var (parameter, panel) in new[] { ("ShowSettings", settingsPanel), ("ShowCloud", cloud), ("ShowAuthors", authors) })
        {
            Slide(panels, parameter, panel.transform, Vector3.zero, right);
            Slide(panels, parameter, main.transform, left, Vector3.zero);
        }
        fade.transform.SetAsLastSibling();
    }
}

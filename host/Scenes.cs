/*
 * Build maps a scene name to the method that creates that scene; the caller runs the returned
 * delegate. Each scene method makes a main camera, a root canvas and a fade, then creates the
 * scene's controllers, fills their fields and attaches button actions to their methods. Obj, UI,
 * Label, Btn and Img assemble the hierarchy. Slide ties an Animator bool to panel positions
 * through AddClipEvent. Fade and Persistent create objects that several scenes need. Children
 * created later draw over earlier ones, so each scene moves its fade to the last sibling at the
 * end to keep it on top.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects from the game's own classes and wires their fields and buttons as
/// the scene would. Only the objects the scripts look up or are wired to, or that the player sees.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Returns the builder without running it. Any name that is not one of the five menus goes to
    /// Level only when LevelId gives an int and the resource level_info/level_&lt;id&gt; loads;
    /// otherwise the result is null.
    /// </summary>
    public static Action Build(string scene)
    {
        switch (scene)
        {
            case "first_scene": return FirstScene;
            case "main_menu": return MainMenu;
            case "choose_level_menu": return ChooseLevelMenu;
            case "pre_load_game": return PreLoadGame;
            case "magazine": return Magazine;
            default: return LevelId(scene) is int id && Resources.Load("level_info/level_" + id) != null ? Level : (Action)null;
        }
    }

    // ---- helpers ----
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the child's local values as they are, so
        // localPosition set afterwards is measured from the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // Objects passed active false are hidden from the moment they are created.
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
        // The font asset is loaded on every call and cast to TMP_FontAsset.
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
        // The label child is always named "Text" and carries the Localization key. ReverseText
        // sits on the button itself.
        var b = Btn(name, parent, click, active);
        b.gameObject.AddComponent<ReverseText>();
        Label("Text", b.transform).gameObject.AddComponent<Localization>().name = key;
        return b;
    }

    /// <summary>A parent Animator whose bool moves a panel on screen when set and back off when
    /// cleared, as the scene's clips do (0.5 s).</summary>
    public static void Slide(Animator animator, string parameter, Transform panel, Vector3 shown, Vector3 hidden)
    {
        // Setting the bool moves the panel to shown at once; clearing it moves the panel to hidden
        // at 0.5 s. For example, setting ShowSettings brings the settings panel from x 1280 to 0
        // straight away.
        animator.AddClipEvent(parameter, true, 0f, a => panel.localPosition = shown);
        animator.AddClipEvent(parameter, false, 0.5f, a => panel.localPosition = hidden);
    }

    public static Image Img(string name, Transform parent, bool active = true) => UI(name, parent, active).AddComponent<Image>();

    /// <summary>A tutorial hand hint that retires once its pref exists.</summary>
    public static HandAdviceController Hint(AdviceName name, Transform parent)
    {
        // The object is named "Hint_" plus the enum name, for example "Hint_AdviceChoosePlay". Its
        // three lists start empty so callers can Add to them, as the level menu does with
        // disableObject.
        var hint = UI("Hint_" + name, parent).AddComponent<HandAdviceController>();
        hint.adviceName = name;
        hint.nextAdvice = new List<GameObject>();
        hint.disableObject = new List<GameObject>();
        hint.disableObjectUndoShow = new List<GameObject>();
        return hint;
    }

    public static Camera MainCamera(float size = 5f)
    {
        var go = Obj("Main Camera");
        // The tag lets the camera be found as the main camera. Sitting at z -10, it looks at the
        // sprites at z 0 with a half-height of size, which is 5 by default.
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>The scene's fade: its close clip ends by calling FadeController.Ok().</summary>
    public static FadeController Fade(Transform parent, bool playMusic, string music, float timeAnimate = 1f, int saveFps = -1)
    {
        // The Animator event at 0.5 s into Close looks up FadeController when it fires, so adding
        // that component afterwards is fine. The fade's only audio clip is "Sounds/" plus music,
        // and saveFps defaults to -1.
        var go = UI("Fade", parent);
        go.AddComponent<Image>();
        go.AddComponent<Animator>().AddClipEvent("Close", true, 0.5f, a => a.GetComponent<FadeController>().Ok());
        var fade = go.AddComponent<FadeController>();
        fade.playMusic = playMusic;
        fade.timeAnimate = timeAnimate;
        fade.saveFps = saveFps;
        go.AddComponent<AudioContainer>().audio = new List<AudioClip> { (AudioClip)Resources.Load("Sounds/" + music, typeof(AudioClip)) };
        return fade;
    }

    /// <summary>The objects the boot scene keeps across loads, made when the host starts at another scene.</summary>
    public static void Persistent()
    {
        // The music source loops but starts disabled, so nothing plays until it is enabled.
        var music = Obj("Sound Track");
        var source = music.AddComponent<AudioSource>();
        source.loop = true;
        source.enabled = false;
        music.AddComponent<Animator>();
        music.AddComponent<AudioInterfaceController>();
        Obj("fps_Controller").AddComponent<fps_Controller>();
        // The objects are kept across scene loads only when the current scene is not first_scene.
        // fps_Controller is found again by its name.
        if (Engine.SceneName != "first_scene")
        {
            UnityEngine.Object.DontDestroyOnLoad(music);
            UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("fps_Controller"));
        }
    }

    // ---- first_scene: the title, sign-in, then the main menu ----
    static void FirstScene()
    {
        // The title starts hidden and this fade plays no music. LoadGame receives the fade and the
        // title after Persistent has created the shared objects.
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
        // The canvas Animator holds the ShowSettings, ShowCloud and ShowAuthors bools that move
        // the panels.
        var panels = canvas.AddComponent<Animator>();
        var fade = Fade(canvas.transform, true, "menu");
        // Every button's click also replays the click sound, whose object is enabled anew.
        var clickSound = UI("Click", canvas.transform, false);
        var effect = clickSound.AddComponent<AudioEffectManager>();
        effect.source = clickSound.AddComponent<AudioSource>();
        effect.container = clickSound.AddComponent<AudioContainer>();
        effect.container.audio = new List<AudioClip> { (AudioClip)Resources.Load("Sounds/click", typeof(AudioClip)) };
        // Wraps a click action so the click sound plays first, by switching its object off and on,
        // and then runs the action. Every menu button passes through this wrapper.
        Func<Action, Action> sound = click => () => { clickSound.SetActive(false); clickSound.SetActive(true); click(); };
        // Panels wait 1280 units to the right; the main panel moves 1280 units to the left when
        // another panel comes in.
        Vector3 left = new Vector3(-1280, 0, 0), right = new Vector3(1280, 0, 0);

        var settingsPanel = UI("Settings", canvas.transform);
        settingsPanel.transform.localPosition = right;
        var settings = settingsPanel.AddComponent<settings_menu_controller>();

        var main = UI("Main", canvas.transform);
        var menu = main.AddComponent<main_menu_controller>();
        menu.fade = fade;
        menu.settings = settings;
        // Cloud, Leaderboard and Promo are created without a localization key, so they get no
        // localized text child.
        Btn("Play", main.transform, sound(menu.continueGame), Localization.NameList.MainMenu_Play);
        Btn("Settings", main.transform, sound(menu.callSettingsMenu), Localization.NameList.MainMenu_Settings);
        Btn("Cloud", main.transform, sound(menu.callCloudMenu));
        Btn("Authors", main.transform, sound(menu.callAuthorsMenu), Localization.NameList.MainMenu_Authors);
        Btn("Leaderboard", main.transform, sound(menu.ShowLeaderboardUI));
        Btn("Other", main.transform, sound(menu.OtherGames), Localization.NameList.MainMenu_Other);
        Btn("Exit", main.transform, sound(menu.ExitApp), Localization.NameList.MainMenu_Exit);

        // Each toggle has an on icon and an off icon; the off icon starts hidden.
        var music = Btn("Music", settingsPanel.transform, sound(settings.muteMusic), Localization.NameList.MainMenu_Settings_Music);
        settings.sound = UI("sound", music.transform).AddComponent<Image>();
        settings.sound_off = UI("sound_off", music.transform, false).AddComponent<Image>();
        var effects = Btn("Effect", settingsPanel.transform, sound(settings.muteEffect), Localization.NameList.MainMenu_Settings_Effect);
        settings.effect = UI("effect", effects.transform).AddComponent<Image>();
        settings.effect_off = UI("effect_off", effects.transform, false).AddComponent<Image>();
        Btn("Language", settingsPanel.transform, sound(settings.ButtonLanguage), Localization.NameList.MainMenu_Settings_Language);
        Btn("Back", settingsPanel.transform, sound(settings.backToMainMenu), Localization.NameList.MainMenu_Back);
        settings.canvas = panels;
        // The language list starts hidden.
        var languages = UI("Languages", settingsPanel.transform, false);
        settings.languagePanel = languages.AddComponent<Animator>();
        // The panel's hide clip ends by putting it away; the settings turn it on before showing it.
        settings.languagePanel.AddClipEvent("show", false, 0.5f, a => a.gameObject.SetActive(false));
        // One language button per LanguageListGameSupport value, named after the enum value. Each
        // button gets the fade and has its Push wrapped with the click sound.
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
        Btn("Back", cloud.transform, sound(menu.backFromCloudMenu), Localization.NameList.MainMenu_Back);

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

        // For each bool, the side panel and the main panel are both tied to it. Setting ShowCloud
        // puts the cloud panel at 0 and the main panel at -1280; clearing it sends them back to
        // 1280 and 0 after 0.5 s.
        foreach (var (parameter, panel) in new[] { ("ShowSettings", settingsPanel), ("ShowCloud", cloud), ("ShowAuthors", authors) })
        {
            Slide(panels, parameter, panel.transform, Vector3.zero, right);
            Slide(panels, parameter, main.transform, left, Vector3.zero);
        }
        fade.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Number of level tiles and direct level buttons the level menu creates.
    /// </summary>
    public const int LevelCount = 14;

    // ---- choose_level_menu: level tiles, difficulty, timed reward, rate prompt ----
    static void ChooseLevelMenu()
    {
        MainCamera();
        var canvas = UI("Canvas", null);
        var fade = Fade(canvas.transform, true, "menu");
        var difficult = UI("Difficult", canvas.transform).AddComponent<DifficultMenu>();
        Label("Title", difficult.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Choose_Difficult;
        // Builds two buttons with the same action and key. The "_ch" variant starts hidden and is
        // returned through chosen, while the plain button's image is the return value.
        Image Pair(string name, Action press, out Image chosen, Localization.NameList key)
        {
            var plain = Btn(name, difficult.transform, press, key).GetComponent<Image>();
            chosen = Btn(name + "_ch", difficult.transform, press, key, false).GetComponent<Image>();
            return plain;
        }
        difficult.easy = Pair("Easy", difficult.onEasyPress, out difficult.easy_ch, Localization.NameList.Choose_Difficult_Easy);
        difficult.norm = Pair("Normal", difficult.onNormPress, out difficult.norm_ch, Localization.NameList.Choose_Difficult_Normal);
        difficult.hard = Pair("Hard", difficult.onHardPress, out difficult.hard_ch, Localization.NameList.Choose_Difficult_Hard);
        difficult.unreal = Pair("Unreal", difficult.onUnrealPress, out difficult.unreal_ch, Localization.NameList.Choose_Difficult_Unreal);
        difficult.unreal_lock = Img("Unreal_lock", difficult.transform, false);
        // Made after the difficulty menu, so that the difficulty is loaded before a level is chosen.
        var choose = UI("Choose", canvas.transform).AddComponent<ChooseSceneController>();
        choose.fade = fade;
        choose.difficultMenu = difficult;

        var levels = UI("Levels", canvas.transform);
        var direct = UI("Direct", canvas.transform).AddComponent<choose_level_controller>();
        choose.levels = new List<ChooseSceneLevelController>();
        var grey = new Color(0.3f, 0.3f, 0.3f);
        // level copies the loop index so each tile's click lambda keeps its own id.
        for (int id = 0; id < LevelCount; id++)
        {
            int level = id;
            var tileButton = Btn("Level_" + id, levels.transform, () => choose.Choose(level));
            // Tiles are spaced 120 apart from -420, so tile 0 sits at -420 and tile 13 at 1140.
            tileButton.transform.localPosition = new Vector3(-420 + 120 * id, 0, 0);
            var tile = tileButton.gameObject.AddComponent<ChooseSceneLevelController>();
            tile.idLevel = id;
            tile.bgImage = Img("bg", tile.transform);
            tile.sObjImage = Img("sObj", tile.transform);
            tile.shadowImage = Img("shadow", tile.transform);
            tile.chooseImage = Img("choose", tile.transform, false);
            tile.unChooseImage = Img("unChoose", tile.transform);
            tile.levelNumText = Label("Num", tile.transform);
            tile.levelTitleText = Label("Title", tile.transform);
            tile.levelTitleText.gameObject.AddComponent<Localization>().name = Localization.NameList.Choose_Level_Name;
            var score = UI("Score", tile.transform);
            tile.levelScoreTitleText = Label("Title", score.transform);
            tile.levelScoreTitleText.gameObject.AddComponent<Localization>().name = Localization.NameList.Choose_Level_Scores;
            tile.levelScoreText = Label("Value", score.transform);
            var lives = UI("Lives", tile.transform);
            tile.liveImage = Img("Icon", lives.transform);
            tile.liveText = Label("Value", lives.transform);
            var medals = UI("Medals", tile.transform);
            tile.bronzeDiffImage = Img("Bronze", medals.transform);
            tile.silverDiffImage = Img("Silver", medals.transform);
            tile.goldDiffImage = Img("Gold", medals.transform);
            tile.brillDiffImage = Img("Brill", medals.transform);
            // All four medal images start grey.
            foreach (var medal in new[] { tile.bronzeDiffImage, tile.silverDiffImage, tile.goldDiffImage, tile.brillDiffImage }) medal.color = grey;
            tile.lockGameObject = UI("Lock", tile.transform, false);
            tile.lockImage = tile.lockGameObject.AddComponent<Image>();
            choose.levels.Add(tile);
            // A second button for the same level goes under Direct and calls chooseLevel instead
            // of Choose.
            Btn("Level_" + id, direct.transform, () => direct.chooseLevel(level));
        }
        Btn("Play", canvas.transform, choose.Play, Localization.NameList.MainMenu_Play);
        // A new player is taken on once by itself: the auto-press stays until the Play hint is done.
        var preLaunch = UI("PreLaunch", canvas.transform).AddComponent<PreLaunchController>();
        preLaunch.chooseController = choose;
        Hint(AdviceName.AdviceChoosePlay, canvas.transform).disableObject.Add(preLaunch.gameObject);

        // The reward panel starts 800 units below the screen and slides to 0 while its show bool
        // is set.
        Vector3 off = new Vector3(0, -800, 0);
        var panel = UI("RewardPanel", canvas.transform);
        panel.transform.localPosition = off;
        var rewardAnimator = panel.AddComponent<Animator>();
        Slide(rewardAnimator, "show", panel.transform, Vector3.zero, off);
        var reward = panel.AddComponent<RewardPanelController>();
        // Five reward amounts, from 100 up to 300 in steps of 50.
        reward.rewards = new List<int> { 100, 150, 200, 250, 300 };
        reward.rewardText = Label("Amount", panel.transform);
        Btn("Get", panel.transform, reward.GetReward, Localization.NameList.Choose_Reward);
        // The reward icon has a fill image and a reference to the panel.
        var ico = UI("RewardIco", canvas.transform).AddComponent<RewardIcoController>();
        ico.fillImage = Img("Fill", ico.transform);
        ico.rewardPanel = reward;
        Hint(AdviceName.AdviceChooseReward, ico.transform);

        var rate = UI("RatePanel", canvas.transform);
        var rateAnimator = rate.AddComponent<Animator>();
        // The rate panel's show bool is set before its clip events are added by Slide.
        rateAnimator.SetBool("show", true);
        Slide(rateAnimator, "show", rate.transform, Vector3.zero, off);
        var ratePanel = rate.AddComponent<RatePanelController>();
        Label("Title", rate.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.RateGame;
        Btn("Rate", rate.transform, ratePanel.Rate);
        Btn("NoRate", rate.transform, ratePanel.NoRate);
        fade.transform.SetAsLastSibling();
    }

    // ---- pre_load_game: a tip, maybe an ad, the progress bar, then the level ----
    static void PreLoadGame()
    {
        MainCamera();
        var canvas = UI("Canvas", null);
        var fade = Fade(canvas.transform, false, "menu");
        // Three tip images and three tip texts, labelled "tip 1" to "tip 3", all start hidden.
        var tips = UI("Tips", canvas.transform).AddComponent<AdviceManager>();
        tips.adviceImage = new List<GameObject>();
        tips.adviceText = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            tips.adviceImage.Add(Img("Tip_" + i, tips.transform, false).gameObject);
            tips.adviceText.Add(Label("TipText_" + i, tips.transform, "tip " + (i + 1)).gameObject);
            tips.adviceText[i].SetActive(false);
        }
        // The loader gets the fade, a fill image for the progress bar and a label for the
        // percentage.
        var load = UI("Loading", canvas.transform).AddComponent<PreLoadSceneController>();
        load.fade = fade;
        load.fillImage = Img("Fill", load.transform);
        load.text = Label("Percent", load.transform);
        fade.transform.SetAsLastSibling();
    }
}

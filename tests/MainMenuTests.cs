/*
 * Drives the main menu: panels that slide in through the canvas animator, escape handling, sound
 * switches, language choice, sign-in and external links. Panel state is read from local positions,
 * where zero means shown. Calls out to the phone or browser are read from Output. Tests that
 * change CurrentUICulture restore it in finally, since the culture is shared by the whole process.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Local position of a panel: zero while it is shown, offset while hidden.
    /// </summary>
    static Vector3 At(string path) => GameObject.Find(path).transform.localPosition;

    [Fact]
    public void Panels_open_through_the_parent_animator_and_back_or_escape_closes_them_without_exiting()
    {
        Host.Start("main_menu");
        Type("wait 0.5", "press Canvas/Main/Settings", "wait 0.1");
        // Settings opens by setting an Animator bool on the canvas; escape clears it.
        Assert.True(GameObject.Find("Canvas").GetComponent<Animator>().GetBool("ShowSettings"));
        Assert.Equal(Vector3.zero, At("Canvas/Settings"));
        Type("key escape", "wait 1");
        Assert.False(GameObject.Find("Canvas").GetComponent<Animator>().GetBool("ShowSettings"));
        // Back and escape both close About; neither of them quits while a panel is open.
        Type("press Canvas/Main/Authors", "wait 0.1", "press Canvas/Authors/Back", "wait 1",
            "press Canvas/Main/Authors", "wait 0.1", "key escape", "wait 1");
        Assert.Equal(Vector3.zero, At("Canvas/Main"));
        Assert.DoesNotContain("quit", Output.ToString());

        // Escape on the bare main menu quits once; escape with Cloud open does not, so the count
        // stays at 1.
        Type("key escape", "press Canvas/Main/Cloud", "wait 0.1", "key escape");
        Assert.Equal(1, Output.ToString().Split("MainActivity.quit()").Length - 1);
        Type("press Canvas/Cloud/Back", "wait 1");
        Assert.Equal(Vector3.zero, At("Canvas/Main"));
    }

    [Fact]
    public void Play_fades_to_the_level_choice()
    {
        Host.Start("main_menu");
        Type("wait 0.5", "press Canvas/Main/Play", "wait 1");
        Assert.Contains("choose_level_menu", Output.ToString());
    }

    [Fact]
    public void Music_and_effects_switch_icons_prefs_and_the_sound_track_and_the_next_launch_reads_them()
    {
        Host.Start("main_menu");
        Type("wait 0.5");
        var music = GameObject.Find("Sound Track").GetComponent<AudioSource>();
        Assert.True(music.enabled && music.isPlaying);
        Type("press Canvas/Main/Settings", "press Canvas/Settings/Music", "press Canvas/Settings/Effect");
        // Both switches turn off their statics, and the music one also disables the sound track.
        Assert.False(GameParametrs.ISSOUND || GameParametrs.ISEFFECT || music.enabled);
        Assert.NotNull(GameObject.Find("Canvas/Settings/Music/sound_off"));
        Assert.Null(GameObject.Find("Canvas/Settings/Music/sound"));
        Type("press Canvas/Settings/Back");
        // The click sound is muted while effects are off.
        Assert.True(GameObject.Find("Canvas/Click").GetComponent<AudioSource>().mute);

        // Reset and statics forced to true, so only the stored prefs can turn them off on the next
        // launch.
        Engine.Reset();
        GameParametrs.ISSOUND = GameParametrs.ISEFFECT = true;
        Host.Start("first_scene");
        Type("wait 3");
        Assert.False(GameParametrs.ISSOUND || GameParametrs.ISEFFECT);
        Assert.False(GameObject.Find("Sound Track").GetComponent<AudioSource>().enabled);
        Assert.NotNull(GameObject.Find("Canvas/Settings/Effect/effect_off"));
        Type("press Canvas/Main/Settings", "press Canvas/Settings/Music");
        Assert.True(GameParametrs.ISSOUND && GameObject.Find("Sound Track").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.SoundMusic));
    }

    [Fact]
    public void A_language_button_saves_the_language_and_reloads_the_menu_in_it_with_its_font_and_direction()
    {
        Host.Start("main_menu");
        // Language does nothing while Settings is closed, and two presses open and close the list.
        Type("wait 0.5", "press Canvas/Settings/Language");
        Assert.Null(GameObject.Find("Canvas/Settings/Languages"));
        Type("press Canvas/Main/Settings", "press Canvas/Settings/Language", "press Canvas/Settings/Language", "wait 0.6");
        Assert.Null(GameObject.Find("Canvas/Settings/Languages"));
        Type("press Canvas/Settings/Language", "press Canvas/Settings/Languages/ru", "wait 1.5");
        Assert.Equal("ru", PlayerPrefs.GetString(PrefManager.Language));
        Assert.Equal("Играть", Text("Canvas/Main/Play/Text"));
        Assert.False(GameObject.Find("Canvas/Main/Play/Text").GetComponent<TMP_Text>().isRightToLeftText);

        Type("press Canvas/Main/Settings", "press Canvas/Settings/Language", "press Canvas/Settings/Languages/ar", "wait 1.5");
        var play = GameObject.Find("Canvas/Main/Play/Text").GetComponent<TMP_Text>();
        // Arabic switches the text to the Arabic font and right-to-left, and mirrors the button
        // and its text with an x scale of -1.
        Assert.Equal(("العب", "NotoSansArabic SDF", true), (play.text, play.font.name, play.isRightToLeftText));
        Assert.Equal(-1f, GameObject.Find("Canvas/Main/Play").transform.localScale.x);
        Assert.Equal(-1f, play.transform.localScale.x);
    }

    /// <summary>
    /// ru-RU is supported and gets saved as ru; de-DE and fo-FO both show English and differ only
    /// in what is stored.
    /// </summary>
    [Theory]
    [InlineData("ru-RU", "ru", "Играть")]
    [InlineData("de-DE", "", "Play")]
    [InlineData("fo-FO", "en", "Play")]
    public void Without_a_language_pref_the_system_language_is_taken_when_supported(string culture, string saved, string play)
    {
        var before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            // The language manager is set back to en so the menu makes the choice itself.
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            Host.Start("main_menu");
            Type("wait 0.5");
            Assert.Equal(saved, PlayerPrefs.GetString(PrefManager.Language));
            Assert.Equal(play, Text("Canvas/Main/Play/Text"));
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void A_saved_language_outlasts_the_system_language()
    {
        var before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            PrefManager.SetPref(PrefManager.Language, "en");
            Host.Start("main_menu");
            Type("wait 0.5");
            // A saved en wins over the ru-RU culture.
            Assert.Equal(("Play", "Authors"), (Text("Canvas/Main/Play/Text"), GameObject.Find("Canvas/Authors/Title").GetComponent<Text>().text));
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void The_leaderboard_opens_only_after_sign_in()
    {
        Host.Start("main_menu");
        Type("wait 0.5", "press Canvas/Main/Leaderboard");
        Assert.DoesNotContain("show leaderboard", Output.ToString());
        // The sign-in flag is set by hand; only after it does the press reach the leaderboard.
        GPSManager.ISAUTHENTICATE = true;
        Type("press Canvas/Main/Leaderboard");
        Assert.Contains("[sign-in] show leaderboard", Output.ToString());
    }

    [Fact]
    public void Other_games_opens_the_address_and_exit_asks_the_phone_to_quit()
    {
        Host.Start("main_menu");
        Type("wait 0.5", "press Canvas/Main/Other", "press Canvas/Main/Exit");
        Assert.Contains("[url] open http", Output.ToString());
        Assert.Contains("MainActivity.quit()", Output.ToString());
    }

    [Fact]
    public void About_opens_and_closes_and_its_titles_are_localized()
    {
        Host.Start("main_menu");
        Type("wait 0.5", "press Canvas/Main/Authors", "wait 0.1");
        Assert.Equal(Vector3.zero, At("Canvas/Authors"));
        Assert.Equal("Authors", GameObject.Find("Canvas/Authors/Title").GetComponent<Text>().text);
        Assert.Equal("Music", GameObject.Find("Canvas/Authors/Subtitle").GetComponent<Text>().text);
        Type("press Canvas/Authors/Head", "press Canvas/Authors/Back", "wait 1");
        // Back slides About off to x 1280.
        Assert.Equal(new Vector3(1280, 0, 0), At("Canvas/Authors"));
    }
}

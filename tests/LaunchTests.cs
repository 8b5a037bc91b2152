/*
 * Starts the game from its first scene with a fresh prefs file and checks the title, the sound
 * prefs, sign-in and the timed fade to the main menu, then a new player's full run into level 0.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void Launch_shows_the_title_loads_sound_prefs_signs_in_and_fades_to_the_main_menu()
    {
        // Music off in the prefs turns ISSOUND off at launch, while effects keep the true value
        // the base class sets.
        PlayerPrefs.SetInt(PrefManager.SoundMusic, 0);
        Host.Start("first_scene");
        Type("wait 0.6");
        Assert.NotNull(GameObject.Find("Canvas/title"));
        Assert.False(GameParametrs.ISSOUND);
        Assert.True(GameParametrs.ISEFFECT);
        Assert.True(GPSManager.ISAUTHENTICATE);
        Assert.Contains("[sign-in] authenticate", Output.ToString());
        Assert.Equal("first_scene", Engine.SceneName);

        Type("wait 2.5");
        Assert.Equal("main_menu", Engine.SceneName);
        // The sound track object outlives the scene change.
        Assert.NotNull(GameObject.Find("Sound Track"));
    }

    [Fact]
    public void A_new_player_goes_from_the_title_through_the_menus_and_the_shop_into_the_first_level()
    {
        Host.Start("first_scene");
        Type("wait 3", "press Canvas/Main/Play", "wait 6");
        Assert.Equal("0_level", Engine.SceneName);
        Assert.DoesNotContain("[exception]", Output.ToString());
        // The default of -1 tells a missing key from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.PlaneBonus, -1));
    }
}

/*
 * Drives the level-choice, loading and reward screens through host commands and checks what they
 * leave in the scene, in the statics and in the prefs file. Each test seeds prefs with
 * PrefManager.SetPref before Host.Start, because the screens read them as they load. It then waits
 * a fraction of a second for start-up to finish before pressing or asserting. Scene changes are
 * read either from Engine.SceneName or from the "[scene] loaded" lines collected in Output.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ChooseLevelTests : GameTest
{
    /// <summary>
    /// Books level id as won, with a score and the lives kept out of the lives at the start; the
    /// tile shows these as "18/20".
    /// </summary>
    void WonLevel(int id, int score)
    {
        PrefManager.SetPref(PrefManager.LevelScore, id, score);
        PrefManager.SetPref(PrefManager.StartLiveLevel, id, 20);
        PrefManager.SetPref(PrefManager.EndLiveLevel, id, 18);
    }

    [Fact]
    public void Tiles_show_lock_score_lives_and_medals_and_play_takes_an_open_level_to_the_shop()
    {
        WonLevel(0, 1200);
        // The gold flag for level 0 makes its gold medal white while the silver one stays tinted.
        PrefManager.SetPref(PrefManager.IsGoldLevel, 0, 1);
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        Assert.Equal("1200", GameObject.Find("Canvas/Levels/Level_0/Score/Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("18/20", GameObject.Find("Canvas/Levels/Level_0/Lives/Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(Color.white, GameObject.Find("Canvas/Levels/Level_0/Medals/Gold").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, GameObject.Find("Canvas/Levels/Level_0/Medals/Silver").GetComponent<Image>().color);
        Assert.False(Active("Canvas/Levels/Level_1/Score") || Active("Canvas/Levels/Level_1/Lives") || Active("Canvas/Levels/Level_1/Medals"));
        Assert.True(Active("Canvas/Levels/Level_2/Lock") && !Active("Canvas/Levels/Level_2/bg"));
        // With level 0 won, the screen preselects level 1 instead of the 0 the base class sets.
        Assert.Equal(1, PreLoadSceneController.idLevel);

        // Level 2 is locked, so pressing it leaves the choice alone and only the press on level 0
        // moves it.
        Type("press Canvas/Levels/Level_2", "press Canvas/Levels/Level_0");
        Assert.Equal(0, PreLoadSceneController.idLevel);
        Assert.True(Active("Canvas/Levels/Level_0/choose") && Active("Canvas/Levels/Level_1/unChoose"));
        Type("press Canvas/Play", "wait 1");
        // Play also stores the play hint as seen before the shop loads.
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.AdviceChoosePlay));
        Assert.Contains("magazine", Output.ToString());
    }

    [Fact]
    public void Difficulty_is_saved_and_unreal_needs_the_level_unlock_else_falls_back_to_hard()
    {
        // Unreal (-1) is asked for while level 0 lacks its unlock, so the screen falls back to 0
        // and saves that too.
        PrefManager.SetPref(PrefManager.Difficult, -1);
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        Assert.Equal(0, GameParametrs.DIFFICULT);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.Difficult));
        Assert.True(Active("Canvas/Difficult/Unreal_lock") && !Active("Canvas/Difficult/Unreal"));
        Type("press Canvas/Difficult/Easy");
        Assert.Equal(2, GameParametrs.DIFFICULT);
        Assert.True(Active("Canvas/Difficult/Easy_ch") && Active("Canvas/Difficult/Hard"));

        // The Unreal unlock is kept per level and read when a level is chosen, so Choose(0) runs
        // again to let the Unreal button through.
        PrefManager.SetPref(PrefManager.UnlockLevelUnreal, 0, 1);
        GameObject.Find("Canvas/Choose").GetComponent<ChooseSceneController>().Choose(0);
        Type("press Canvas/Difficult/Unreal");
        Assert.Equal(-1, PlayerPrefs.GetInt(PrefManager.Difficult));
        Assert.True(Active("Canvas/Difficult/Unreal_ch"));
    }

    [Fact]
    public void The_reward_clock_counts_time_since_the_last_visit_and_on_screen_and_the_panel_pays_once_per_step()
    {
        PrefManager.SetPref(PrefManager.AdviceChoosePlay, 1);
        PrefManager.SetPref(PrefManager.NumRewards, 0);
        // 2395 s stored plus 20 minutes away (1200 s) gives 3595; the range leaves room for the
        // time spent starting the scene.
        PrefManager.SetPref(PrefManager.TimeRewards, 2395f);
        PrefManager.SetPref(PrefManager.LastDateVisit, DateTime.Now.AddMinutes(-20).ToString());
        PrefManager.SetPref(PrefManager.MagazineMoney, 10);
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        Assert.InRange(PlayerPrefs.GetFloat(PrefManager.TimeRewards), 3594f, 3599f);
        Assert.False(GameObject.Find("Canvas/RewardPanel").GetComponent<RewardPanelController>().isActive);
        // The seconds counted on screen carry the clock on until the panel offers +100.
        Type("wait 8");
        Assert.Equal("+100", GameObject.Find("Canvas/RewardPanel/Amount").GetComponent<TMPro.TMP_Text>().text);
        // The second Get press pays nothing: coins go from 10 to 110, the total to 100 and the
        // reward count only to 1.
        Type("press Canvas/RewardPanel/Get", "press Canvas/RewardPanel/Get", "wait 2");
        Assert.Equal(110, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
        Assert.Equal(100, PlayerPrefs.GetInt(PrefManager.TotalMoney));
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.NumRewards));
        Assert.False(GameObject.Find("Canvas/RewardPanel").GetComponent<RewardPanelController>().isActive);
        Assert.False(Active("Canvas/RewardIco/Hint_AdviceChooseReward"));
    }

    [Fact]
    public void Without_the_reward_feature_the_icon_hides_and_the_rate_prompt_shows_once()
    {
        PrefManager.SetPref(PrefManager.IsShowRate, 0);
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        // With only the rate flag seeded, the reward icon is hidden.
        Assert.False(Active("Canvas/RewardIco"));
        Type("press Canvas/RatePanel/NoRate", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.IsShowRate));
        // Declining stores the flag and opens no address, so the second start skips the rate
        // panel.
        Assert.DoesNotContain("[url]", Output.ToString());
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        Assert.False(Active("Canvas/RatePanel"));
    }

    [Fact]
    public void A_new_player_is_taken_on_once_by_the_auto_press_and_the_play_hint_retires()
    {
        // No play-hint pref is set, so the screen shows the hint and presses Play by itself.
        Host.Start("choose_level_menu");
        Type("wait 0.2");
        Assert.True(Active("Canvas/Hint_AdviceChoosePlay") && Active("Canvas/PreLaunch"));
        Type("wait 0.6");
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.AdviceChoosePlay));
        Assert.False(Active("Canvas/Hint_AdviceChoosePlay"));
        Type("wait 1");
        Assert.Contains("[scene] loaded magazine", Output.ToString());

        // The stored hint flag keeps the second start on this screen with neither the hint nor the
        // auto press.
        Host.Start("choose_level_menu");
        Type("wait 1");
        Assert.False(Active("Canvas/PreLaunch") || Active("Canvas/Hint_AdviceChoosePlay"));
        Assert.Equal("choose_level_menu", Engine.SceneName);
    }

    [Fact]
    public void The_direct_path_loads_the_level_scene_itself()
    {
        Host.Start("choose_level_menu");
        // The direct button sets the level and loads its scene at once, with no loading screen or
        // shop.
        Type("wait 0.2", "press Canvas/Direct/Level_2", "wait 0.2");
        Assert.Equal(2, PreLoadSceneController.idLevel);
        Assert.Equal("2_level", Engine.SceneName);
    }

    [Fact]
    public void The_loading_screen_rotates_tips_shows_an_ad_every_other_load_and_loads_the_level()
    {
        PrefManager.SetPref(PrefManager.UnlockLevel, 3);
        // From a stored tip index of 2, the three loads show tips 0, 1 and 2, matched here to the
        // loop counter.
        PrefManager.SetPref(PrefManager.CurAdvice, 2);
        Advertisement.Initialize("test");
        // Clearing the promo flag leaves each load with only the tip, the ad and the level.
        PreLoadSceneController.isNeedShowPromo = false;
        for (int load = 0; load < 3; load++)
        {
            Host.Start("pre_load_game");
            Type("wait 0.1");
            Assert.True(Active("Canvas/Tips/TipText_" + load));
            Type("wait 0.5");
            Assert.Equal("0_level", Engine.SceneName);
        }
        // Split yields one more piece than there are matches, so this counts the ad lines: one in
        // three loads.
        Assert.Equal(1, Output.ToString().Split("[ads] show video").Length - 1);
    }
}

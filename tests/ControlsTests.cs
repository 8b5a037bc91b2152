/*
 * Plays levels through the in-level interface: pausing and speed, the pause menu, and the bonus
 * shop with coins, ads and store packs. It also covers the damage bonus, autosave and reload, the
 * camera and the frame-rate control. Most tests begin with Veteran, which stores the tutorial
 * prefs, unlocks every tower and puts 1000 coins in the purse. The interface is reached through
 * the Ui and Bonus path prefixes. Results are read from statics such as GameParametrs.ISPLAY and
 * interface_controller.life, from prefs and from Output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ControlsTests : GameTest
{
    /// <summary>
    /// Hierarchy prefix of the in-level canvas; Bonus builds on it for the bonus shop.
    /// </summary>
    const string Ui = "Interface Camera/Canvas/";
    const string Bonus = Ui + "Bonus_menu/";

    [Fact]
    public void Pause_resume_and_double_speed_work_once_the_tutorial_start_is_stored()
    {
        Host.Start("0_level");
        // Before the tutorial start is stored, Pause is ignored and play goes on.
        Type("wait 0.2", "press " + Ui + "Game_interface/Pause");
        Assert.True(GameParametrs.ISPLAY);
        PrefManager.SetPref(PrefManager.AdviceGameStartGame, 1);
        Type("press " + Ui + "Game_interface/Pause");
        Assert.False(GameParametrs.ISPLAY);
        // The speed button switches to the other speed: pressing Speed_x1 gives a time scale of 2,
        // and Speed_x2 brings it back to 1.
        Type("press " + Ui + "Game_interface/Play", "press " + Ui + "Game_interface/Speed_x1");
        Assert.True(GameParametrs.ISPLAY);
        Assert.Equal(2f, Time.timeScale);
        Type("press " + Ui + "Game_interface/Speed_x2");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void The_pause_menu_stops_play_switches_music_resumes_and_restarts()
    {
        Veteran("1_level");
        Type("press " + Ui + "Game_interface/Menu");
        Assert.False(GameParametrs.ISPLAY);
        Type("press " + Ui + "Game_menu/Music");
        Assert.False(GameParametrs.ISSOUND);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.SoundMusic));
        Assert.True(Active(Ui + "Game_menu/Music/off"));
        Type("press " + Ui + "Game_menu/Resume");
        Assert.True(GameParametrs.ISPLAY);
        Assert.False(Active(Ui + "Game_menu"));
        // "chaping" is printed once as the level loads and again on resume; restart adds a third.
        Assert.Equal(2, Output.ToString().Split("chaping").Length - 1);
        Type("press " + Ui + "Game_interface/Menu", "press " + Ui + "Game_menu/Restart");
        Assert.Equal(3, Output.ToString().Split("chaping").Length - 1);
        Type("wait 1");
        Assert.Contains("[scene] loaded pre_load_game", Output.ToString());
    }

    [Fact]
    public void Bonus_menu_coins_buy_a_life_and_each_buy_doubles_the_price_scaled_by_experience()
    {
        Veteran("1_level");
        Type("press " + Ui + "Game_interface/Bonus", "wait 0.1");
        Assert.False(GameParametrs.ISPLAY);
        // At experience level 20 the life costs 300; buying it raises lives to 20, takes the coins
        // from 1000 to 700 and doubles the price to 600.
        Assert.Equal("300", Text(Bonus + "Life/Coins_only/Price"));
        Type("press " + Bonus + "Life/Coins_only/Buy");
        Assert.Equal(20, interface_controller.life);
        Assert.Equal(700, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
        Assert.Equal("600", Text(Bonus + "Life/Coins_only/Price"));
        Type("press " + Bonus + "Close");
        Assert.True(GameParametrs.ISPLAY);
    }

    [Theory]
    [InlineData(ShowResult.Finished, 20, 1)]
    [InlineData(ShowResult.Skipped, 15, 0)]
    public void Only_an_ad_watched_to_the_end_rewards(ShowResult result, int life, int watched)
    {
        Veteran("1_level", ads: true);
        // The ad result is set before the press: only Finished adds lives (15 to 20) and counts
        // the watch, and the coins stay at 1000 either way.
        Advertisement.NextResult = result;
        Type("press " + Ui + "Game_interface/Bonus", "wait 0.1", "press " + Bonus + "Life/With_ad/Watch");
        Assert.Equal(life, interface_controller.life);
        Assert.Equal(watched, PlayerPrefs.GetInt(PrefManager.NumWatchAD));
        Assert.Equal(1000, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
    }

    [Fact]
    public void A_bought_damage_bonus_doubles_every_tower_for_a_while()
    {
        Veteran("1_level");
        // One tower is built so there is a damage value to compare.
        Type("press Interface Camera/Canvas/Panel_down/Gun_buttons/Tower_Button_0", "drag -300 -167 -300 -167");
        var tower = level_factory.towers.GetChild(0).GetChild(0).GetChild(0).GetComponent<tower_controller>();
        float damage = tower.getDamageAmount();
        Type("press " + Ui + "Game_interface/Bonus", "wait 0.1", "press " + Bonus + "Damage/Coins_only/Buy", "press " + Bonus + "Close");
        Assert.Equal("1", Text(Ui + "Special/Damage/Count"));
        Type("press " + Ui + "Special/Damage");
        // Compared to three decimal places; the bonus runs out within the 11 s wait, after which
        // the damage is back, the flag is clear and the bought bonus is spent.
        Assert.Equal(2 * damage, tower.getDamageAmount(), 3);
        Assert.True(SpecialBonusButton.isSomeBonusActive);
        Type("wait 11");
        Assert.Equal(damage, tower.getDamageAmount(), 3);
        Assert.False(SpecialBonusButton.isSomeBonusActive);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.BonusDamage));
    }

    [Fact]
    public void Short_of_coins_the_donate_pack_is_offered_the_store_leaves_it_unpaid_and_a_paid_pack_credits_the_coins()
    {
        Veteran("1_level", coins: 100);
        // 100 coins cannot pay for the 300 life, so the +1000 pack is offered instead.
        Type("press " + Ui + "Game_interface/Bonus", "wait 0.1", "press " + Bonus + "Life/Coins_only/Buy");
        Assert.Equal("+1000", Text(Bonus + "Recomend/Value"));
        Type("press " + Bonus + "Recomend/Buy");
        Assert.Contains("[store] buy coins_pack_0: not paid", Output.ToString());
        Assert.Equal(100, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
        // With Paid set the store completes purchases: 100 + 1000 = 1100, then Pack_2 adds 7000
        // for 8100.
        UnityPurchasing.Paid = true;
        Type("press " + Bonus + "Life/Coins_only/Buy", "press " + Bonus + "Recomend/Buy");
        Assert.Equal(1100, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
        Assert.Equal("1100", Text(Bonus + "Coins"));
        Type("press " + Bonus + "Donate");
        Assert.Equal(("3.99$", "+7000"), (Text(Bonus + "Donate_packs/Pack_2/Price"), Text(Bonus + "Donate_packs/Pack_2/Value")));
        Type("press " + Bonus + "Donate_packs/Pack_2/Buy");
        Assert.Equal("8100", Text(Bonus + "Coins"));
    }

    [Fact]
    public void Every_fifth_wave_is_autosaved_and_the_level_continues_from_it()
    {
        Veteran("2_level");
        Type("press Interface Camera/Canvas/Panel_down/Gun_buttons/Tower_Button_0", "drag -300 -167 -300 -167",
            "press " + Ui + "Game_interface/Start");
        // Kills every wave until wave 5, capped at 200 rounds so a stuck level fails instead of
        // looping.
        for (int i = 0; i < 200 && interface_controller.wave < 5; i++) { KillAll(); Type("wait 0.5"); }
        Assert.True(Active(Ui + "Notices/Autosave"));
        Assert.Equal((2, 5), (PlayerPrefs.GetInt(PrefManager.AutoSaveIdLevel), PlayerPrefs.GetInt(PrefManager.AutoSaveNumWave)));
        Assert.Equal(interface_controller.money, PlayerPrefs.GetInt(PrefManager.AutoSaveMoney));
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.AutoSaveTowerNum));
        int money = interface_controller.money;
        Type("press " + Ui + "Game_interface/Menu");
        Assert.True(Active(Ui + "Game_menu/Load/active") && !Active(Ui + "Game_menu/Load/disabled"));
        Type("press " + Ui + "Game_menu/Load", "wait 0.6");
        Assert.Contains("[scene] loaded pre_load_game", Output.ToString());

        // Reset clears the scene while the same prefs file stays in use, so the restart reads the
        // autosave back: wave 5 of 8, the saved money and the saved tower.
        Engine.Reset();
        Host.Start("2_level");
        Type("wait 0.2");
        Assert.Equal(("5/8", money), (Text(Ui + "Panel_up/Stats_bg/Wave/Num"), interface_controller.money));
        Assert.True(level_factory.towers.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.True(Active(Ui + "Game_menu") == false);
    }

    [Fact]
    public void The_camera_zooms_between_its_limits_pans_inside_the_map_and_an_idle_level_saves_frames()
    {
        Veteran("1_level");
        Type("wait 1.8");
        // Left idle for 1.8 s, the level drops to 20 frames a second.
        Assert.Equal(20, Application.targetFrameRate);
        var cam = Camera.main;
        Type("pinch 0 0 100 600");
        // The pinch sets the orthographic size to 250; the drag then hits the pan limit, where the
        // half-width 250 × 16/9 ≈ 444.4 puts x at ≈ 355.6 and y at 200, keeping the view's edges
        // at x 800 and y 450.
        Assert.Equal(250, cam.orthographicSize);
        Type("drag 0 0 -500 -300");
        Vector3 p = cam.transform.position;
        Assert.Equal((800 - 250 * 16f / 9, 450 - 250), (p.x, p.y));
        // Two outward pinches stop at the upper limit of 450.
        Type("pinch 0 0 600 50", "pinch 0 0 600 50");
        Assert.Equal(450, cam.orthographicSize);
    }

    [Fact]
    public void After_smooth_play_at_the_top_frame_rate_a_lagging_level_lowers_it()
    {
        Veteran("1_level");
        Type("wait 12");
        // After 12 s at the default 1/60 step, 1/20 steps make the level lag; the finally restores
        // the step even if the wait throws.
        Engine.FrameStep = 1 / 20f;
        try { Type("wait 8"); }
        finally { Engine.FrameStep = 1 / 60f; }
        Assert.Equal(55, fps_Controller.GetTargetFPS());
    }
}

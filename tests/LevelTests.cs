/*
 * Plays level scenes: the counters and pools on load, the tutorial gate on waves, enemy movement,
 * damage and bounty, lost lives, and winning and losing. FirstTowerAndStart builds and upgrades
 * the tutorial tower, which lets the waves start. KillAll and Lives from the base class cut waves
 * short and read enemy health. Some tests show Win_menu by hand so its booking can be read without
 * playing the level out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    const string Hud = "Interface Camera/Canvas/Panel_up/Stats_bg/";
    const string Buttons = "Interface Camera/Canvas/Panel_down/Gun_buttons/";
    const string Start = "press Interface Camera/Canvas/Game_interface/Start";

    /// <summary>The tutorial's first tower, at the lesson spot (the icon rides above the pointer),
    /// and its upgrade, which lets the waves start.</summary>
    void FirstTowerAndStart()
    {
        Type("wait 0.2", "press " + Buttons + "Tower_Button_0", "drag -300 -167 -300 -167", "tap -300 -20",
            "press Tower_menu_holder/Tower_menu/Upgrade", Start);
    }

    [Fact]
    public void A_level_loads_its_counters_buttons_routes_and_pools()
    {
        Host.Start("0_level");
        Type("wait 0.2");
        // Level 0 opens with 300 money, 20 lives and wave 1 of 3.
        Assert.Equal(("300", "20", "1/3"), (Text(Hud + "Money/Num"), Text(Hud + "Life/Num"), Text(Hud + "Wave/Num")));
        Assert.Equal("100", Text(Buttons + "Tower_Button_0/Price"));
        Assert.True(Active(Buttons + "Tower_Button_2/Closed") && Active(Buttons + "Plane_Button/Price"));
        Assert.Single(trail_make.coordinateRoadTrail);
        Assert.NotEmpty(trail_make.coordinateAirTrail[0]);
        Assert.True(Active("level/roads/ground road/road_0"));
        // Five tanks are pooled before any wave starts.
        Assert.Equal(5, level_factory.tanks.GetChild(0).childCount);
        Assert.Contains("MainActivity.chaping()", Output.ToString());
        Assert.False(Active("Interface Camera/Canvas/Panel_up/TextMessage"));
    }

    [Fact]
    public void Waves_start_after_the_first_upgrade_and_the_countdown_before_the_next_can_be_skipped()
    {
        Host.Start("0_level");
        // Before the tutorial tower is built, Start spawns nothing.
        Type("wait 0.2", Start, "wait 3");
        Assert.Empty(tank_controller.currentTanks);

        FirstTowerAndStart();
        Type("wait 2.5");
        Assert.NotEmpty(tank_controller.currentTanks);
        // Ten rounds of kill-and-wait clear wave 1; the countdown then shows 1 to 7 seconds, and
        // Start skips it.
        for (int i = 0; i < 10; i++) { KillAll(); Type("wait 1"); }
        Assert.Equal("2/3", Text(Hud + "Wave/Num"));
        Assert.InRange(int.Parse(Text("Interface Camera/Canvas/Timer/Seconds")), 1, 7);
        Assert.Empty(tank_controller.currentTanks);
        Type(Start, "wait 0.1");
        Assert.NotEmpty(tank_controller.currentTanks);
    }

    [Fact]
    public void Enemies_follow_their_route_and_pay_their_bounty_when_killed()
    {
        Host.Start("0_level");
        FirstTowerAndStart();
        Type("wait 2.2");
        var tank = tank_controller.currentTanks[0];
        var enemy = tank.GetComponent<enemies_controller>();
        // Enemy lives scale with the current percent; at 100 the tank has 60.
        Assert.Equal(60 * level_loader.CURRENTPERCENT / 100, Lives(tank));
        Assert.Same(tank, tank_controller.currentRoadTanks[0][0]);
        Vector3 start = tank.position;
        Type("wait 1");
        // One second of travel covers 50 to 70 units along the route.
        Assert.InRange((tank.position - start).magnitude, 50f, 70f);

        int money = interface_controller.money;
        // SetDamage returns true while the enemy survives and false on the killing hit and after
        // it, so the +10 bounty is paid only once.
        Assert.True(enemy.SetDamage(1));
        Assert.False(enemy.SetDamage(1e6f));
        Assert.False(enemy.SetDamage(1));
        Assert.Equal(money + 10, interface_controller.money);
        Assert.DoesNotContain(tank_controller.currentTanks, t => ReferenceEquals(t, tank));
        Assert.False(tank.gameObject.activeSelf);
        Assert.Equal(level_loader.enemiesDeathCount, PlayerPrefs.GetInt(PrefManager.TotalEnemies));
    }

    [Fact]
    public void An_enemy_at_the_end_of_its_route_costs_a_life_and_lowers_the_difficulty_percent()
    {
        TutorialDone();
        Host.Start("0_level");
        Type("wait 0.2", Start, "wait 2.2");
        float percent = level_loader.CURRENTPERCENT;
        // Waits up to 45 s for the first enemy to reach the end of its route.
        for (int i = 0; i < 45 && interface_controller.life == 20; i++) Type("wait 1");
        Assert.Equal("19", Text(Hud + "Life/Num"));
        // Each enemy that gets through lowers the percent by PERCENTTOONEENEMYWAVE.
        Assert.Equal(percent - level_loader.PERCENTTOONEENEMYWAVE, level_loader.CURRENTPERCENT);
    }

    [Fact]
    public void A_level_played_to_its_win_books_score_xp_unlock_and_coins_and_continue_returns_to_the_level_choice()
    {
        GPSManager.ISAUTHENTICATE = true;
        Host.Start("0_level");
        FirstTowerAndStart();
        // At the default difficulty of 1 the win books silver, experience level 1 and a score;
        // being signed in adds the score report.
        Type("wait 200");
        Assert.True(Active("Interface Camera/Canvas/Win_menu"));
        Assert.True(PlayerPrefs.GetInt(PrefManager.LevelScore + "_0") > 0);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.ExpirienceLevel));
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.UnlockLevel));
        Assert.True(PlayerPrefs.GetInt(PrefManager.MagazineMoney) > 0);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.IsSilverLevel + "_0"));
        Assert.Contains("[sign-in] report score", Output.ToString());
        Type("press Interface Camera/Canvas/Win_menu/Continue", "wait 1");
        Assert.Equal("choose_level_menu", Engine.SceneName);
    }

    [Theory]
    [InlineData(-1, "IsBrillLevel")]
    [InlineData(0, "IsGoldLevel")]
    [InlineData(2, "IsBronzeLevel")]
    public void The_medal_follows_the_difficulty(int difficult, string medal)
    {
        Host.Start("0_level");
        Type("wait 0.2");
        // Difficulty and spent money are set after the scene is up, and showing Win_menu books the
        // result, so the medal key for level 0 can be read at once.
        GameParametrs.DIFFICULT = difficult;
        interface_controller.spendMoney = 100;
        GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").gameObject.SetActive(true);
        Assert.Equal(1, PlayerPrefs.GetInt(medal + "_0"));
    }

    [Fact]
    public void Winning_level_13_starts_the_special_offer_count()
    {
        Host.Start("13_level");
        Type("wait 0.2");
        GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").gameObject.SetActive(true);
        // Winning level 13 sets the special offer count to 10.
        Assert.Equal(10, PlayerPrefs.GetInt(PrefManager.SpecialOfferCount));
    }

    [Fact]
    public void At_no_lives_left_the_level_is_lost_and_retry_deletes_the_autosave()
    {
        TutorialDone();
        Host.Start("0_level");
        Type("wait 0.2", Start);
        // An autosave key is seeded so that its deletion by Restart can be seen.
        PrefManager.SetPref(PrefManager.AutoSaveIdLevel, 0);
        // One life left, so the first enemy that gets through loses the level.
        interface_controller.life = 1;
        Type("wait 40");
        Assert.True(Active("Interface Camera/Canvas/Lose_menu"));
        Assert.False(GameParametrs.ISPLAY);
        Assert.False(Active("Interface Camera/Canvas/Win_menu"));
        Type("press Interface Camera/Canvas/Lose_menu/Restart", "wait 1");
        Assert.False(PlayerPrefs.HasKey(PrefManager.AutoSaveIdLevel));
        Assert.Contains("[scene] loaded pre_load_game", Output.ToString());
    }
}

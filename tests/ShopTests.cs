/*
 * Drives the magazine scene through scripted presses and waits, seeding player prefs beforehand
 * and then checking on-screen texts, active objects and saved pref keys. Open writes coins and XP
 * before the scene starts, so its first frame reads them, and waits briefly before any test looks
 * at the screen. Buy always presses a node before the buy button, so every purchase goes through
 * inspecting that node first. Tests that call Engine.Reset and then Open again check what a later
 * visit reads back from the prefs the earlier visit saved.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Every node path is built on this scene prefix; Tower0 is the page of the first tower tab.
    /// </summary>
    const string Shop = "Canvas/Magazine/";
    const string Tower0 = Shop + "Pages/Tower_0/";

    /// <summary>
    /// The prefs must be set before Host.Start, because the scene reads them on load; the 0.2 s
    /// wait lets it settle before any assertion.
    /// </summary>
    void Open(int coins, int xp)
    {
        PrefManager.SetPref(PrefManager.MagazineMoney, coins);
        PrefManager.SetPref(PrefManager.ExpirienceLevel, xp);
        Host.Start("magazine");
        Type("wait 0.2");
    }

    /// <summary>
    /// Pressing the node first selects it, and only then does the buy button act on that node.
    /// </summary>
    void Buy(string node) => Type("press " + node, "press " + Shop + "BuyButton/Buy");

    [Fact]
    public void Opening_the_shop_shows_the_balances_clears_the_autosave_restores_purchases_and_unlocks_towers_by_xp()
    {
        PrefManager.SetPref(PrefManager.AutoSaveIdLevel, 1);
        PrefManager.SetPref(PrefManager.TowerBonus, 0, 0, 1);
        Open(3000, 4);
        Assert.Equal(("3000", "4"), (Text(Shop + "Coins"), Text(Shop + "XP")));
        Assert.False(PlayerPrefs.HasKey(PrefManager.AutoSaveIdLevel));
        // With step 0 owned and XP 4, both follow-up nodes open, but Level_1 stays shut.
        Assert.True(Active(Tower0 + "Level_0/open") && Active(Tower0 + "Speed_0/open") && !Active(Tower0 + "Level_1/open"));
        Assert.Equal(3, PlayerPrefs.GetInt(PrefManager.UnlockTowerID));
        Assert.True(Active(Shop + "Tabs/Tower_4/locked"));
    }

    [Fact]
    public void Tabs_switch_the_pages_and_a_locked_tab_does_nothing()
    {
        Open(3000, 4);
        Type("press " + Shop + "Tabs/Tower_1");
        Assert.True(Active(Shop + "Pages/Tower_1") && !Active(Shop + "Pages/Tower_0"));
        Type("press " + Shop + "Tabs/Tower_5");
        Assert.True(Active(Shop + "Pages/Tower_1") && !Active(Shop + "Pages/Tower_5"));
    }

    [Fact]
    public void Inspecting_a_node_shows_its_price_and_the_buy_button_or_the_missing_coins_or_xp()
    {
        // 400 coins against a price of 500: the button is greyed, the no-money advice shows, and
        // pressing Buy leaves the 400 untouched.
        Open(400, 0);
        Type("press " + Tower0 + "Level_0");
        Assert.Equal("500", Text(Shop + "BuyButton/Price"));
        Assert.True(Active(Shop + "BuyButton/Greyed") && Active(Tower0 + "Advice/noMoney"));
        Type("press " + Shop + "BuyButton/Buy");
        Assert.Equal(400, PlayerPrefs.GetInt(PrefManager.MagazineMoney));

        PrefManager.SetPref(PrefManager.TowerBonus, 0, 0, 1);
        Engine.Reset();
        Open(5000, 0);
        Type("press " + Tower0 + "Level_1");
        Assert.True(Active(Tower0 + "Advice/noXP") && Active(Shop + "BuyButton/Greyed"));
        Type("press " + Tower0 + "Speed_0");
        Assert.True(Active(Shop + "BuyButton/Buy"));
        Assert.Equal(("Fire rate up", "4\n+0.4"), (GameObject.Find(Shop + "Description/Text").GetComponent<UnityEngine.UI.Text>().text,
            GameObject.Find(Shop + "Description/Type_2/B/Value").GetComponent<UnityEngine.UI.Text>().text));
    }

    [Fact]
    public void Buying_a_tower_step_then_an_alternative_saves_what_the_level_reads_and_switching_back_is_free()
    {
        GPSManager.ISAUTHENTICATE = true;
        Open(3000, 4);
        Buy(Tower0 + "Level_0");
        // 3000 - 500 = 2500 after the first step.
        Assert.Equal((1, 1, 2500), (PlayerPrefs.GetInt(PrefManager.TowerBonus + "_0_0"), PlayerPrefs.GetInt(PrefManager.AdviceMagazineBuy), PlayerPrefs.GetInt(PrefManager.MagazineMoney)));
        Assert.Contains("[sign-in] report " + GPSManager.AchievementTower + "0", Output.ToString());
        Buy(Tower0 + "Speed_0");
        Buy(Tower0 + "Damage_0");
        // Buying Damage_0 after Speed_0 zeroes the speed bonus, so the two nodes are alternatives;
        // together they brought the coins down from 2500 to 1900.
        Assert.Equal((10, 0, 1900), (PlayerPrefs.GetInt(PrefManager.TowerDamageBonus + "_0"), PlayerPrefs.GetInt(PrefManager.TowerAttackSpeedBonus + "_0"), PlayerPrefs.GetInt(PrefManager.MagazineMoney)));
        Buy(Tower0 + "Speed_0");
        // Switching back to Speed_0 swaps the bonuses and costs nothing: the coins stay at 1900.
        Assert.Equal((0, 10, 1900), (PlayerPrefs.GetInt(PrefManager.TowerDamageBonus + "_0"), PlayerPrefs.GetInt(PrefManager.TowerAttackSpeedBonus + "_0"), PlayerPrefs.GetInt(PrefManager.MagazineMoney)));

        Engine.Reset();
        Open(PlayerPrefs.GetInt(PrefManager.MagazineMoney), 4);
        Assert.True(Active(Tower0 + "Level_1/open"));
        Type("press " + Tower0 + "Damage_0");
        // On the next visit the alternative that was already bought still shows a price of 0.
        Assert.Equal("0", Text(Shop + "BuyButton/Price"));
    }

    [Fact]
    public void Plane_rocket_skill_player_and_ability_upgrades_save_their_keys_and_the_next_visit_loads_them()
    {
        Open(20000, 10);
        Type("press " + Shop + "Tabs/Plane");
        Buy(Shop + "Pages/Plane/Level_0");
        Buy(Shop + "Pages/Plane/Addition_0");
        Buy(Shop + "Pages/Plane/Damage_0");
        Assert.Equal((1, 15), (PlayerPrefs.GetInt(PrefManager.PlaneBonus + "_0_0"), PlayerPrefs.GetInt(PrefManager.PlaneDamageBonus + "_0")));
        Type("press " + Shop + "Tabs/Skill");
        Buy(Shop + "Pages/Skill/All_0");
        Buy(Shop + "Pages/Skill/Damage_0");
        Assert.Equal((15, 5), (PlayerPrefs.GetInt(PrefManager.BonusSkillDamage), PlayerPrefs.GetInt(PrefManager.BonusSkillSpeed)));
        // The Player page has no buy-button press; Ability_0 is pressed twice, which leaves
        // PlayerSteps at 2 and PlayerBonus at 10.
        Type("press " + Shop + "Tabs/Player", "press " + Shop + "Pages/Player/Ability_0", "press " + Shop + "Pages/Player/Ability_0");
        Assert.Equal((2, 10), (PlayerPrefs.GetInt(PrefManager.PlayerSteps + "_0"), PlayerPrefs.GetInt(PrefManager.PlayerBonus + "_0")));
        // The coins are captured here, so the ability price of 400 is checked against them rather
        // than against a fixed total.
        int coins = PlayerPrefs.GetInt(PrefManager.MagazineMoney);
        Type("press " + Shop + "Tabs/Ability");
        Buy(Shop + "Pages/Ability/Speed");
        Assert.Equal((1, coins - 400), (PlayerPrefs.GetInt(PrefManager.BonusAS), PlayerPrefs.GetInt(PrefManager.MagazineMoney)));
        Type("press " + Shop + "Tabs/Rocket");
        Buy(Shop + "Pages/Rocket/Level_0");
        Buy(Shop + "Pages/Rocket/Damage_0");
        Assert.Equal(15, PlayerPrefs.GetInt(PrefManager.RocketDamageBonus + "_0"));

        Engine.Reset();
        Open(PlayerPrefs.GetInt(PrefManager.MagazineMoney), 10);
        // The second visit has to load every key written above without any exception being logged.
        Assert.DoesNotContain("[exception]", Output.ToString());
    }

    [Fact]
    public void Plane_rocket_and_skill_descriptions_show_the_stats_with_the_bought_bonuses()
    {
        // Reads the Value text of one description row.
        string Stat(string path) => GameObject.Find(Shop + "Description/" + path + "/Value").GetComponent<UnityEngine.UI.Text>().text;
        Open(20000, 10);
        Type("press " + Shop + "Tabs/Plane");
        Buy(Shop + "Pages/Plane/Level_0");
        Buy(Shop + "Pages/Plane/Damage_0");
        // The test moves to another tab and back, so the description is drawn again after the
        // purchases.
        Type("press " + Shop + "Tabs/Tower_0", "press " + Shop + "Tabs/Plane");
        Assert.Equal(("345", "100"), (Stat("Type_3/A"), Stat("Type_3/B")));
        Type("press " + Shop + "Tabs/Rocket");
        Buy(Shop + "Pages/Rocket/Level_0");
        Buy(Shop + "Pages/Rocket/Addition_0");
        Type("press " + Shop + "Tabs/Tower_0", "press " + Shop + "Tabs/Rocket");
        Assert.Equal("500", Stat("Type_7/A"));
        Type("press " + Shop + "Tabs/Skill", "press " + Shop + "Pages/Skill/All_0");
        // Both skill rows show a base of 0% with a +5% bonus on the line below.
        Assert.Equal(("0%\n+5%", "0%\n+5%"), (Stat("Type_15/A"), Stat("Type_15/B")));
    }

    [Fact]
    public void The_store_leaves_packs_unpaid_unless_a_payment_goes_through()
    {
        PrefManager.SetPref(PrefManager.UnlockLevel, 2);
        Open(100, 4);
        // With 100 coins, pressing the greyed button brings up the recommended pack.
        Type("press " + Tower0 + "Level_0", "press " + Shop + "BuyButton/Greyed");
        Assert.Equal("+1000", Text(Shop + "Recomend/Value"));
        Type("press " + Shop + "Recomend/Buy");
        Assert.Contains("[store] buy coins_pack_0: not paid", Output.ToString());
        Assert.Equal(100, PlayerPrefs.GetInt(PrefManager.MagazineMoney));
        Type("press " + Shop + "Tabs/Donate", "press " + Shop + "Pages/Donate/NoAd");
        Assert.Contains("[store] buy no_ads: not paid", Output.ToString());
        Assert.False(PlayerPrefs.HasKey(PrefManager.NoAD));
        // From here on the store completes payments, so the next presses buy no_ads, Pack_1 and
        // XpPack_0.
        UnityPurchasing.Paid = true;
        Type("press " + Shop + "Pages/Donate/NoAd", "press " + Shop + "Pages/Donate/Pack_1/Buy", "press " + Shop + "Pages/Donate/XpPack_0");
        Type("press " + Shop + "Tabs/Tower_0", "press " + Shop + "Tabs/Donate");
        Assert.False(Active(Shop + "Pages/Donate/NoAd"));
        // 100 + 3000 from the pack = 3100, shown on screen and saved.
        Assert.Equal(("3100", 3100), (Text(Shop + "Coins"), PlayerPrefs.GetInt(PrefManager.MagazineMoney)));
        // XP goes from 4 to 6 through the XP pack.
        Assert.Equal(("6", 6), (Text(Shop + "XP"), PlayerPrefs.GetInt(PrefManager.ExpirienceLevel)));
    }

    [Fact]
    public void Under_a_comma_locale_the_donate_prices_and_the_level_data_still_read_their_dot_decimals()
    {
        // The culture is put back in finally, so the comma locale cannot reach tests that run
        // after this one.
        var before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        try
        {
            Open(100, 4);
            Type("press " + Shop + "Tabs/Donate");
            // The displayed price follows the locale and uses a comma.
            Assert.Equal("0,99$", Text(Shop + "Pages/Donate/Pack_0/Price"));
            Engine.Reset();
            Host.Start("1_level");
            Type("wait 0.2");
            // The level data is still parsed as 0.5 under ru-RU.
            Assert.Equal(0.5f, level_loader.towerParametrs[8][0].kShip);
            Assert.DoesNotContain("[exception]", Output.ToString());
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void The_special_offer_the_first_visit_and_the_rank_show_from_the_prefs()
    {
        PrefManager.SetPref(PrefManager.SpecialOfferCount, 9);
        PrefManager.SetPref(PrefManager.SpecialOffer, 1);
        Open(100, 6);
        Assert.True(Active("Canvas/SpecialOffer/Offer_1"));
        // Showing offer 1 resets the counter from 9 to 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PrefManager.SpecialOfferCount));
        Assert.True(Active("Canvas/FirstVisit"));
        Assert.True(Active(Shop + "Rank/Rank_2"));
        // At XP 6 the shop shows rank 2 and stores 2 for both the plane bonus and the rocket
        // bonus.
        Assert.Equal((2, 2), (PlayerPrefs.GetInt(PrefManager.PlaneBonus), PlayerPrefs.GetInt(PrefManager.RocketBonus)));
        Engine.Reset();
        Open(100, 6);
        // The first-visit panel appears only on the first opening.
        Assert.False(Active("Canvas/FirstVisit"));
    }

    [Fact]
    public void Play_needs_a_first_purchase_and_back_needs_a_first_play()
    {
        Open(3000, 4);
        // Before any purchase, neither Play nor Back leaves the scene.
        Type("press " + Shop + "Play", "press " + Shop + "Back", "wait 1");
        Assert.Equal("magazine", Engine.SceneName);
        Buy(Tower0 + "Level_0");
        Type("press " + Shop + "Play", "wait 0.6");
        Assert.Contains("[scene] loaded pre_load_game", Output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt(PrefManager.AdviceMagazinePlay));
        // The scene is started again without a reset, so the play advice pref from this run is
        // still set and Back now leads to the level menu.
        Host.Start("magazine");
        Type("wait 0.2", "press " + Shop + "Back", "wait 1");
        Assert.Equal("choose_level_menu", Engine.SceneName);
    }

    [Fact]
    public void A_player_without_experience_is_sent_straight_on_to_the_level()
    {
        // Nothing is seeded here, so the player has no experience and the scene loads
        // pre_load_game by itself.
        Host.Start("magazine");
        Type("wait 1");
        Assert.Contains("[scene] loaded pre_load_game", Output.ToString());
    }
}

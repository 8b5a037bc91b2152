/*
 * Builds towers on level maps by dragging them from the tower buttons. The tests check where each
 * tower lands and what it costs, the cases where building is refused, targeting and killing,
 * slowing, experience stars, menu upgrades and sales, one-time hints and an achievement report.
 * Towers() gathers every active tower_controller two levels below level_factory.towers, so counts
 * do not depend on which group holds a tower. Each test first sets up a level with Veteran.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests : GameTest
{
    const string Buttons = "press Interface Camera/Canvas/Panel_down/Gun_buttons/Tower_Button_";
    const string Menu = "Tower_menu_holder/Tower_menu/";

    /// <summary>Drags a tower from its button; it lands above the pointer by the icon's lift
    /// (85 units at the reference zoom of 260, here 450).</summary>
    void Place(int button, float x, float y) => Type(Buttons + button, $"drag {x} {y - 85 * 450 / 260f} {x} {y - 85 * 450 / 260f}");

    /// <summary>
    /// Walks each group i and subgroup j and flattens their children, keeping only the active ones.
    /// </summary>
    static tower_controller[] Towers() =>
        Enumerable.Range(0, level_factory.towers.childCount).SelectMany(i => Enumerable.Range(0, level_factory.towers.GetChild(i).childCount)
            .SelectMany(j => level_factory.towers.GetChild(i).GetChild(j).Cast<Transform>()))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<tower_controller>()).ToArray();

    [Fact]
    public void A_dragged_tower_is_built_where_it_is_dropped_and_charged()
    {
        Veteran("1_level");
        Place(0, -300, -20);
        var tower = Assert.Single(Towers());
        Assert.Equal(new Vector3(-300, -20, 0), tower.transform.position);
        // One type-0 tower leaves 4900.
        Assert.Equal(4900, interface_controller.money);
    }

    [Theory]
    [InlineData("money", 0f, 300f)]
    [InlineData("tower", -300f, -20f)]
    [InlineData("road", -600f, 150f)]
    public void A_tower_is_refused_without_money_on_another_tower_or_on_the_road(string reason, float x, float y)
    {
        Veteran("1_level");
        Place(0, -300, -20);
        // Only the money case drops funds to 50; the tower case drops on the first tower's spot,
        // and the road case on a road point.
        if (reason == "money") interface_controller.setMoney(50);
        int money = interface_controller.money;
        Place(0, x, y);
        // In every case the first tower stays the only one, and no money is taken.
        Assert.Single(Towers());
        Assert.Equal(money, interface_controller.money);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    public void Every_tower_type_finds_enemies_in_range_and_kills_them(int type)
    {
        Veteran("1_level");
        Place(type, -300, -20);
        Type("press Interface Camera/Canvas/Game_interface/Start");
        // Polls for up to 40 s and stops at the first kill.
        for (int i = 0; i < 40 && level_loader.enemiesDeathCount == 0; i++) Type("wait 1");
        Assert.True(level_loader.enemiesDeathCount > 0);
    }

    [Fact]
    public void The_snow_tower_slows_the_enemies_in_its_cone()
    {
        Veteran("1_level");
        Place(2, -300, 20);
        Type("press Interface Camera/Canvas/Game_interface/Start", "wait 12");
        // The tank watched is the one nearest the tower.
        var tank = tank_controller.currentTanks.OrderBy(t => (t.position - new Vector3(-300, 20, 0)).sqrMagnitude).First();
        Vector3 start = tank.position;
        Type("wait 0.5");
        // In 0.5 s the tank must cover less than 0.5 * 65 * 0.9 = 29.25 units.
        Assert.True((tank.position - start).magnitude < 0.5f * 65 * 0.9f);
    }

    [Fact]
    public void Damage_gives_experience_and_a_star_raises_the_tower_damage()
    {
        Veteran("1_level");
        Place(0, -300, -20);
        var tower = Towers()[0];
        float damage = tower.getDamageAmount();
        Type("press Interface Camera/Canvas/Game_interface/Start");
        // Waits up to 40 s, until the experience advice key is written.
        for (int i = 0; i < 40 && !PlayerPrefs.HasKey(PrefManager.AdviceGameXP); i++) Type("wait 1");
        Assert.True(tower.getDamageAmount() > damage);
        Assert.True(tower.towerInterface.starsBronzeImage.gameObject.activeSelf);
        Assert.True(Active("Interface Camera/Canvas/Panel_up/TextMessage/TowerSpeedLevel"));
    }

    [Fact]
    public void Tapping_a_tower_opens_its_menu_upgrade_keeps_its_stars_and_sell_refunds_half()
    {
        Veteran("1_level");
        Place(0, -300, -20);
        Type("tap -300 -20");
        Assert.True(GameObject.Find("Tower_menu_holder").GetComponent<Animator>().GetBool("show"));
        // A level-1 tower sells for +50.
        Assert.Equal(("1", "+50"), (Text(Menu + "Level"), Text(Menu + "DeletePrice")));
        int upgrade = int.Parse(Text(Menu + "UpdatePrice"));
        Type("press " + Menu + "Upgrade");
        var tower = Assert.Single(Towers());
        Assert.Equal(1, tower.getLevel());
        Assert.Equal(4900 - upgrade, interface_controller.money);
        Assert.Equal("2", Text(Menu + "Level"));
        // The leading '+' is trimmed so the sell price parses as an int.
        int refund = int.Parse(Text(Menu + "DeletePrice").TrimStart('+'));
        Type("press " + Menu + "Sell");
        Assert.Empty(Towers());
        Assert.Equal(4900 - upgrade + refund, interface_controller.money);
        // The refund is half of the tower's price.
        Assert.Equal(tower.getPrice() / 2, refund);
    }

    [Fact]
    public void The_first_rocket_and_sniper_towers_show_their_hint_once_from_level_three_on()
    {
        Veteran("2_level");
        Place(1, -300, -20);
        Assert.True(Active("Interface Camera/Canvas/Panel_up/TextMessage/PlayerMaxLevel"));
        // Placing the second tower shows the no-money message instead of the max-level hint.
        Place(3, 0, 150);
        Assert.Equal(2, Towers().Length);
        Assert.True(Active("Interface Camera/Canvas/Panel_up/TextMessage/NotMoney"));
        Assert.False(Active("Interface Camera/Canvas/Panel_up/TextMessage/PlayerMaxLevel"));
        // Both advice keys are set after the first rocket tower and the first sniper tower.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt(PrefManager.AdviceGameAir_Rocket), PlayerPrefs.GetInt(PrefManager.AdviceGameAir_Sniper)));
    }

    [Fact]
    public void An_artillery_tower_raised_to_level_five_reports_its_achievement()
    {
        GPSManager.ISAUTHENTICATE = true;
        // Presets the first two steps of tower type 7 as bought.
        PrefManager.SetPref(PrefManager.TowerBonus, 7, 0, 1);
        PrefManager.SetPref(PrefManager.TowerBonus, 7, 1, 1);
        Veteran("1_level");
        Place(7, -300, -20);
        Type("tap -300 -20");
        for (int i = 0; i < 4; i++) Type("press " + Menu + "Upgrade");
        Assert.Equal(4, Towers()[0].getLevel());
        Assert.Contains("[sign-in] report " + GPSManager.AchievementAtom, Output.ToString());
    }
}

/*
 * Starts level one past the tutorial and calls plane and rocket strikes from the gun buttons. Each
 * strike is aimed by pressing its button and then dragging to a single point. The tests check how
 * much interface_controller.money goes down, the kill count in level_loader, the reload fill on
 * the button, and that a strike is refused when money is too low.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StrikeTests : GameTest
{
    const string Buttons = "Interface Camera/Canvas/Panel_down/Gun_buttons/";

    /// <summary>A level under way, past the tutorial: the first tanks are on their way along the
    /// top of the map.</summary>
    void Battle()
    {
        TutorialDone();
        Host.Start("1_level");
        Type("wait 0.2", "press Interface Camera/Canvas/Game_interface/Start", "wait 6");
    }

    /// <summary>Aims a strike where the leading tank will be when the strike arrives.</summary>
    void Strike(string button)
    {
        // The leading tank is the one with the largest x; a drag that starts and ends on the same
        // point places the strike there.
        var lead = tank_controller.currentTanks.OrderByDescending(t => t.position.x).First();
        Vector3 at = lead.position + new Vector3(120, 0, 0);
        Type("press " + Buttons + button, $"drag {at.x} {at.y} {at.x} {at.y}");
    }

    [Theory]
    [InlineData("Plane_Button", 100)]
    [InlineData("Rocket_Button", 150)]
    public void A_strike_is_paid_flies_in_and_hits_the_enemies_in_its_radius_only(string button, int price)
    {
        Battle();
        int money = interface_controller.money;
        // The rear tank has the smallest x, far from the aim point, so its unchanged lives show
        // that the strike hits only inside its radius.
        var rear = tank_controller.currentTanks.OrderBy(t => t.position.x).First();
        float rearLives = Lives(rear);
        Strike(button);
        Assert.Equal(money - price, interface_controller.money);
        int kills = level_loader.enemiesDeathCount;
        Type("wait 3");
        Assert.True(level_loader.enemiesDeathCount > kills);
        Assert.Equal(rearLives, Lives(rear));
    }

    [Fact]
    public void A_strike_reloads_before_it_can_be_called_again()
    {
        const string button = "Plane_Button";
        Battle();
        Strike(button);
        int money = interface_controller.money;
        // A second call during the reload takes no money, and the reload image is not yet full.
        Type("press " + Buttons + button, "drag -500 0 -500 0");
        Assert.Equal(money, interface_controller.money);
        Assert.True(GameObject.Find(Buttons + button + "/Reload").GetComponent<UnityEngine.UI.Image>().fillAmount < 1);
        // After 10 s the same call charges again.
        Type("wait 10", "press " + Buttons + button, "drag -500 0 -500 0");
        Assert.True(interface_controller.money < money);
    }

    [Fact]
    public void Too_little_money_refuses_the_strike()
    {
        Battle();
        interface_controller.setMoney(50);
        Type("press " + Buttons + "Plane_Button", "drag -500 0 -500 0", "wait 2");
        Assert.Equal(50, interface_controller.money);
        // Counts the active planes under the first child of attackPlanes; none may fly when the
        // strike is refused.
        Assert.Equal(0, level_factory.attackPlanes.GetChild(0).Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }
}

/*
 * Builds a level scene in code: the camera and its zoom limits, the map with its blocked-area
 * colliders and its three routes, the HUD canvas, the end, pause and bonus menus, the tower menu,
 * and last the scripts that run the level. Level creates each piece, mostly through the small
 * builders below, and wires references as soon as both ends exist. A field whose target does not
 * exist yet is set later, such as save.bonusMenu and towerMenu.loader. The routes and LessonTarget
 * are public and static, so other scene code can read the same points the map is built from.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scenes ("&lt;id&gt;_level"); their prefabs are in Prefabs.cs. World units are the
/// game's (its sizes and speeds are in pixels): the map is 1600 x 900, centred on the origin.
/// Every level shares this map: one ground, one air and one sea route, and the blocked areas.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The map spans x from -800 to 800, so each route starts and ends 50 units past its edges.
    /// Points copies each route into both the "trail" and the "road" hierarchies.
    /// </summary>
    public static readonly Vector3[] GroundRoute = { new Vector3(-850, 150), new Vector3(-300, 150), new Vector3(-100, -100), new Vector3(400, -100), new Vector3(850, -100) };
    /// <summary>
    /// Runs along the top of the map, 70 to 150 units below its top edge at 450.
    /// </summary>
    public static readonly Vector3[] AirRoute = { new Vector3(-850, 380), new Vector3(0, 330), new Vector3(850, 300) };
    /// <summary>
    /// Runs along the bottom of the map, at most 70 units above its bottom edge at -450.
    /// </summary>
    public static readonly Vector3[] SeaRoute = { new Vector3(-850, -380), new Vector3(0, -390), new Vector3(850, -380) };
    /// <summary>Where the first tower of the tutorial goes.</summary>
    public static readonly Vector3 LessonTarget = new Vector3(-300, -20);

    /// <summary>The level id of a scene named "&lt;id&gt;_level", else null.</summary>
    public static int? LevelId(string scene) =>
        scene.EndsWith("_level") && int.TryParse(scene.Substring(0, scene.Length - 6), out int id) ? id : (int?)null;

    /// <summary>
    /// Obj creates the object, with the active flag passed through, and a new sprite of the given
    /// size goes on a SpriteRenderer added to it.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, float width, float height, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height);
        return go;
    }

    /// <summary>
    /// One child per point, named "p0", "p1" and so on, placed at the point's world position. The
    /// sibling order is therefore the array's order.
    /// </summary>
    static GameObject Points(string name, Transform parent, Vector3[] points)
    {
        var go = Obj(name, parent);
        // For GroundRoute this gives p0 at (-850, 150) through p4 at (850, -100).
        for (int i = 0; i < points.Length; i++) Obj("p" + i, go.transform).transform.position = points[i];
        return go;
    }

    static void Level()
    {
        // 450 is half the map's 900 height. ortoCurrent starts at the same 450, and ortoSizeMin of
        // 250 is the smallest value set here.
        var cam = MainCamera(450);
        var cameraControl = cam.gameObject.AddComponent<camera_controller>();
        cameraControl.ortoSizeMin = 250;
        cameraControl.ortoCurrent = 450;

        // level: bg, sObj (the blocked areas), roads (made by trail_make), multiroads, trail, road
        var level = Obj("level");
        Sprite("bg", level.transform, 1600, 900);
        var sObj = Sprite("sObj", level.transform, 1600, 900);
        sObj.tag = "level";
        // The polygon is a strip 50 units to either side of GroundRoute. The first leg runs at y
        // 150, between the edges at 100 and 200. The long leg runs at y -100, between -150 and
        // -50.
        var blocked = sObj.AddComponent<PolygonCollider2D>();
        blocked.points = new[] { new Vector2(-850, 200), new Vector2(-280, 200), new Vector2(-60, -50), new Vector2(850, -50),
            new Vector2(850, -150), new Vector2(-140, -150), new Vector2(-320, 100), new Vector2(-850, 100) };
        // A second collider on the same object. It covers the whole 1600 x 900 map except a 120 x
        // 120 square around LessonTarget.
        var lesson = sObj.AddComponent<PolygonCollider2D>();
        float tx = LessonTarget.x, ty = LessonTarget.y;
        // The path runs around the map's rectangle, then in from the left edge at ty + 60 to
        // enclose the square, and back out at ty + 59. The one-unit slit lets a single outline cut
        // the hole. With LessonTarget (-300, -20), the hole is x -360 to -240 and y -80 to 40.
        lesson.points = new[] { new Vector2(-800, -450), new Vector2(800, -450), new Vector2(800, 450), new Vector2(-800, 450),
            new Vector2(-800, ty + 60), new Vector2(tx + 60, ty + 60), new Vector2(tx + 60, ty - 60), new Vector2(tx - 60, ty - 60),
            new Vector2(tx - 60, ty + 59), new Vector2(-800, ty + 59) };
        // A disabled collider takes part in no physics, so at the start only the road strip
        // blocks.
        lesson.enabled = false;
        Obj("net", sObj.transform).AddComponent<Animator>();
        // The marker is the same 120 x 120 as the hole in the lesson collider, and is centred on
        // it.
        var target = Sprite("TargetLesson", sObj.transform, 120, 120);
        target.transform.position = LessonTarget;
        target.AddComponent<Animator>();
        // An empty parent; road.roadTrails is looked up by this name at 244.
        Obj("roads", level.transform);
        var multi = Obj("multiroads", level.transform).AddComponent<MultiRoadTrails>();
        // The same five distances that trail_make gets at 242.
        multi.distToNextSegment = 15; multi.distGroundTrail = 40; multi.distAirTrail = 40; multi.distWaterTrail = 40; multi.distStandartTrail = 10;
        // The three lists start empty rather than null.
        multi.ground_id1roads_id2roads = new List<Vector2>();
        multi.air_id1roads_id2roads = new List<Vector2>();
        multi.ship_id1roads_id2roads = new List<Vector2>();
        var trail = Obj("trail", level.transform);
        // The trail hierarchy holds each route one level deep, as in trail/checkpoints/0/p0.
        Points("0", Obj("checkpoints", trail.transform).transform, GroundRoute);
        Points("0", Obj("aircheckpoints", trail.transform).transform, AirRoute);
        Points("0", Obj("shipcheckpoints", trail.transform).transform, SeaRoute);
        var roadGo = Obj("road", level.transform);
        // The road hierarchy nests one level deeper than trail, as in road/checkpoints/0/0/p0.
        Points("0", Obj("0", Obj("checkpoints", roadGo.transform).transform).transform, GroundRoute);
        Points("0", Obj("0", Obj("aircheckpoints", roadGo.transform).transform).transform, AirRoute);
        Points("0", Obj("0", Obj("shipcheckpoints", roadGo.transform).transform).transform, SeaRoute);
        var road = roadGo.AddComponent<road_controller>();
        // trail_make is a root object, outside "level".
        var trails = Obj("trail_make").AddComponent<trail_make>();
        trails.distToNextSegment = 15; trails.distGroundTrail = 40; trails.distAirTrail = 40; trails.distWaterTrail = 40; trails.distStandartTrail = 10;
        road.roads = trails;
        road.roadTrails = level.transform.Find("roads").gameObject;

        // Three empty root objects, found under these names.
        Obj("gun_ico"); Obj("aim_air_ico"); Obj("aim_bomb_help_ico");

        // The HUD on the interface camera's canvas
        var ui = Obj("Interface Camera");
        ui.AddComponent<Camera>();
        var canvas = UI("Canvas", ui.transform);
        // The HUD Animator has its show flags set before any frame runs.
        var hud = canvas.AddComponent<Animator>();
        hud.SetBool("show", true);
        hud.SetBool("showTower", true);
        // An idle level drops to 20 frames a second to save the battery.
        var fade = Fade(canvas.transform, true, "battle", 1f, 20);
        // Each counter gets its own Num label, at paths such as Panel_up/Stats_bg/Money/Num. Only
        // the money one gets an Animator, found through that path.
        var stats = UI("Stats_bg", UI("Panel_up", canvas.transform).transform);
        foreach (var counter in new[] { "Money", "Wave", "Life" }) Label("Num", UI(counter, stats.transform).transform);
        stats.transform.Find("Money/Num").gameObject.AddComponent<Animator>();
        // The hint messages start hidden: a tower shows the one it needs.
        var messages = UI("TextMessage", canvas.transform.Find("Panel_up"), false);
        // NotMoney is given the same localization key as PlayerMaxLevel.
        Label("TowerSpeedLevel", messages.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Game_Advice_Exp;
        Label("PlayerMaxLevel", messages.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Game_Advice_Air;
        Label("NotMoney", messages.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Game_Advice_Air;

        var buttons = UI("Gun_buttons", UI("Panel_down", canvas.transform).transform);
        var towerButtons = new List<button_gun_script>();
        // Tower_Button_0 to Tower_Button_9 are added to towerButtons in type order. loader.towers
        // receives the list in that order.
        for (int type = 0; type < 10; type++) towerButtons.Add(WeaponButton("Tower_Button_" + type, buttons.transform));
        // The hand hint is found again by the path "Tower_Button_0/Hand" at 362, so the two names
        // must agree.
        Obj("Hand", buttons.transform.Find("Tower_Button_0"));
        var planeButton = WeaponButton("Plane_Button", buttons.transform);
        var rocketButton = WeaponButton("Rocket_Button", buttons.transform);

        var gameInterface = UI("Game_interface", canvas.transform).AddComponent<game_interface>();
        gameInterface.road = roadGo;
        // Play and Speed_x2 are passed false, Pause and Speed_x1 are not. Both speed buttons call
        // acselGame, while play and pause each have their own handler.
        gameInterface.play = Btn("Play", gameInterface.transform, gameInterface.playGame, false).gameObject;
        gameInterface.stop = Btn("Pause", gameInterface.transform, gameInterface.pauseGame).gameObject;
        gameInterface.acceleration_on = Btn("Speed_x2", gameInterface.transform, gameInterface.acselGame, false).gameObject;
        gameInterface.acceleration_off = Btn("Speed_x1", gameInterface.transform, gameInterface.acselGame).gameObject;
        Btn("Start", gameInterface.transform, gameInterface.startLines, Localization.NameList.Game_Start_Press);
        Btn("Menu", gameInterface.transform, gameInterface.callMenu);

        // The wave timer, the saved notice, the end menus, the pause and bonus menus
        var timer = UI("Timer", canvas.transform);
        road.timerStartWaveAnimator = timer.AddComponent<Animator>();
        // The title starts with empty text; its Localization component is added on the next line.
        road.timerStartWaveGO_0 = Label("Title", timer.transform, "").gameObject;
        road.timerStartWaveGO_0.AddComponent<Localization>().name = Localization.NameList.Game_Start_At;
        road.timerStartWaveGO_1 = Label("Seconds", timer.transform).gameObject;
        road.timerStartWaveGO_2 = Label("Press", timer.transform).gameObject;
        road.timerStartWaveGO_2.AddComponent<Localization>().name = Localization.NameList.Game_Start_Press;
        var notices = UI("Notices", canvas.transform, false);
        road.autosave = Label("Autosave", notices.transform).gameObject;
        road.autosave.AddComponent<Localization>().name = Localization.NameList.Game_Autosave;
        // SaveSemiStageProgress sits on the autosave label. Its bonusMenu is set at 333, once the
        // bonus menu exists.
        var save = road.autosave.AddComponent<SaveSemiStageProgress>();

        var win = UI("Win_menu", canvas.transform, false).AddComponent<WinGameMenu>();
        Label("Title", win.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Game_Win;
        win.scoreText = Label("Score", win.transform);
        win.moneyText = Label("Money", win.transform);
        win.playerRankText = Label("Rank", win.transform);
        // Starts as an empty list, so no rank images are attached.
        win.rankImages = new List<GameObject>();
        win.timeToTextAnimation = 1f;
        win.fade = fade;
        var winAnimator = win.gameObject.AddComponent<Animator>();
        // The Animator gets two clip events, at 0.5 and at 1. The first starts the score animation
        // and the second the money animation. Each handler looks up WinGameMenu on the animated
        // object.
        winAnimator.AddClipEvent(null, true, 0.5f, a => a.GetComponent<WinGameMenu>().AnimateScore());
        winAnimator.AddClipEvent(null, true, 1f, a => a.GetComponent<WinGameMenu>().AnimateMoney());
        Btn("Continue", win.transform, win.CallChooseMenu);
        Btn("Restart", win.transform, win.Restart, Localization.NameList.Game_Menu_Restart);

        var lose = UI("Lose_menu", canvas.transform, false).AddComponent<LoseGameMenu>();
        Label("Title", lose.transform).gameObject.AddComponent<Localization>().name = Localization.NameList.Game_Lose;
        lose.fade = fade;
        Btn("Restart", lose.transform, lose.Restart, Localization.NameList.Game_Menu_Restart);
        Btn("Exit", lose.transform, lose.ExitGame);

        var pause = UI("Game_menu", canvas.transform, false).AddComponent<game_menu_interface>();
        pause.fade = fade;
        // This field receives the HUD Animator from 252, not the game_interface component.
        pause.gameInterface = hud;
        Btn("Resume", pause.transform, pause.resumeGame, Localization.NameList.Game_Menu_Resume);
        Btn("Restart", pause.transform, pause.restartGame, Localization.NameList.Game_Menu_Restart);
        Btn("Exit", pause.transform, pause.exitGame);
        var music = Btn("Music", pause.transform, pause.muteMusic);
        // Music and Effect each start with their "on" child active and their "off" child inactive.
        pause.soundOn = UI("on", music.transform); pause.soundOff = UI("off", music.transform, false);
        var effects = Btn("Effect", pause.transform, pause.muteEffect);
        pause.effectOn = UI("on", effects.transform); pause.effectOff = UI("off", effects.transform, false);
        gameInterface.game_menu = pause.gameObject;
        // The load button shares the level's fade. Its active and disabled looks are both created
        // active here.
        var autoSaveButton = UI("Load", pause.transform).AddComponent<AutoSaveButtonController>();
        autoSaveButton.fade = fade;
        autoSaveButton.activeState = UI("active", autoSaveButton.transform);
        autoSaveButton.disableState = UI("disabled", autoSaveButton.transform);
        autoSaveButton.gameObject.AddComponent<Button>().onClick.AddListener(autoSaveButton.LoadAutoSave);

        // Built after gameInterface and the camera, because BonusMenu stores both.
        var bonus = BonusMenu(canvas.transform, gameInterface, cam);
        save.bonusMenu = bonus;
        // The Bonus button only activates the menu's object.
        Btn("Bonus", gameInterface.transform, () => bonus.gameObject.SetActive(true), Localization.NameList.Game_Bonus);
        // Moved to the last child of the canvas, after every menu built above it, so the fade
        // draws over them.
        fade.transform.SetAsLastSibling();

        // The tower menu: its own collider and the Animator that shows it
        var towerMenuRoot = Obj("Tower_menu_holder");
        towerMenuRoot.AddComponent<Animator>();
        var towerMenu = Obj("Tower_menu", towerMenuRoot.transform).AddComponent<tower_menu>();
        // The tower menu gets its own 160 x 160 box collider.
        towerMenu.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(160, 160);
        towerMenu.cam = cam;
        towerMenu.levelText = Label("Level", towerMenu.transform);
        towerMenu.updatePriceText = Label("UpdatePrice", towerMenu.transform);
        towerMenu.deletePriceText = Label("DeletePrice", towerMenu.transform);
        towerMenu.wrongColor = Color.red;
        // The tower menu's hand hint starts inactive.
        towerMenu.handAdviceSetupTower = Obj("Hand", towerMenu.transform, false);
        Btn("Upgrade", towerMenu.transform, towerMenu.updateTower);
        Btn("Sell", towerMenu.transform, towerMenu.deleteTower);

        // The scripts that run the level, in the order their Start must run
        Obj("level_factory").AddComponent<level_factory>();
        var loader = Obj("level_loader").AddComponent<level_loader>();
        loader.towers = towerButtons;
        loader.planes = planeButton;
        loader.rockets = rocketButton;
        loader.roadController = road;
        // towerMenu was built before the loader existed, so its loader is assigned here.
        towerMenu.loader = loader;
        var interfaceScript = Obj("interface_controller").AddComponent<interface_controller>();
        interfaceScript.menu = pause.gameObject;
        interfaceScript.bonusMenu = bonus;
        // Resolved by path, so it depends on the Hand object made at 269.
        interfaceScript.handAdviceSetupTower = buttons.transform.Find("Tower_Button_0/Hand").gameObject;
    }

    /// <summary>
    /// Builds the button for one weapon: a hidden price label, a hidden "Active" image with its own
    /// 60 x 60 sprite, a visible "Closed" image, and a separate icon sprite. Each button therefore
    /// starts in the closed look, and a click calls Activate. The ten tower buttons and the plane
    /// and rocket buttons all come from here.
    /// </summary>
    static button_gun_script WeaponButton(string name, Transform parent)
    {
        var b = UI(name, parent).AddComponent<button_gun_script>();
        b.priceText = Label("Price", b.transform).gameObject;
        b.priceText.SetActive(false);
        b.activeState = Img("Active", b.transform, false).gameObject;
        b.activeState.GetComponent<Image>().sprite = new Sprite(60, 60);
        b.closeState = Img("Closed", b.transform).gameObject;
        b.gun_ico_sprite = new Sprite(60, 60);
        b.reloadImage = Img("Reload", b.transform);
        b.gameObject.AddComponent<Button>().onClick.AddListener(b.Activate);
        return b;
    }

    /// <summary>The in-level shop: life, coins, damage and speed for shop coins or an ad, and the
    /// donate packs.</summary>
    static GameBonusMenuController BonusMenu(Transform canvas, game_interface gameInterface, Camera cam)
    {
        var go = UI("Bonus_menu", canvas, false);
        var menu = go.AddComponent<GameBonusMenuController>();
        // The Purchaser sits on the menu's own object and is fetched back with GetComponent at 418
        // and 422.
        go.AddComponent<Purchaser>();
        menu.cam = cam;
        menu.gameInterface = gameInterface;
        menu.magazineMoneyText = Label("Coins", go.transform);
        menu.bonusMenuAnimator = go.AddComponent<Animator>();
        Btn("Close", go.transform, menu.CloseMenu);
        Btn("Donate", go.transform, menu.SwitchMagazine);
        // Special is parented to the canvas, not to Bonus_menu, so deactivating the menu does not
        // hide these buttons.
        var special = UI("Special", canvas);
        menu.item = new List<GameBonusMagazineItem>();
        // The arrays are parallel by index: 0 life, 1 coins, 2 damage, 3 speed.
        Action[] pay = { menu.GetLiveForMoney, menu.GetMoneyForMoney, menu.GetDamageForMoney, menu.GetSpeedForMoney };
        Action[] watch = { menu.ShowPromoForLife, menu.ShowPromoForMoney, menu.ShowPromoForDamage, menu.ShowPromoForSpeed };
        string[] names = { "Life", "Coins", "Damage", "Speed" };
        for (int i = 0; i < 4; i++)
        {
            var item = BonusItem(names[i], go.transform);
            // GetChild(0) and GetChild(1) depend on BonusItem creating Coins_only before With_ad.
            // Its labels go under those two, not under the item itself. Both Buy buttons call the
            // same handler, and Watch calls the matching ad handler.
            Btn("Buy", item.transform.GetChild(0), pay[i]);
            Btn("Buy", item.transform.GetChild(1), pay[i]);
            Btn("Watch", item.transform.GetChild(1), watch[i]);
            menu.item.Add(item);
        }
        // Indices 2 and 3 select "Damage" and "Speed" from names. Each special button is attached
        // to the item at the same index in menu.item, so this relies on the loop above having
        // filled all four.
        foreach (var (i, kind, key) in new[] { (2, tower_controller.Bonuses.Damage, Localization.NameList.Game_DD_Activate), (3, tower_controller.Bonuses.Speed, Localization.NameList.Game_DA_Activate) })
        {
            var button = UI(names[i], special.transform).AddComponent<SpecialBonusButton>();
            button.bonus = kind;
            button.countText = Label("Count", button.transform);
            button.activeState = Label("Active", button.transform).gameObject;
            button.activeState.AddComponent<Localization>().name = key;
            button.activeState.SetActive(false);
            button.gameObject.AddComponent<Button>().onClick.AddListener(button.Use);
            menu.item[i].bonus = button;
        }
        menu.itemDonate = new List<GameBonusMagazineItem>();
        var donate = UI("Donate_packs", go.transform);
        // Five donate packs, indices 0 to 4, all bought through the menu's one Purchaser.
        for (int i = 0; i < 5; i++) menu.itemDonate.Add(DonatePack(i, donate.transform, go.GetComponent<Purchaser>()));
        var recomend = UI("Recomend", go.transform).AddComponent<BonusMenuRecomendButtonController>();
        recomend.gameObject.AddComponent<Animator>();
        recomend.bonusMenu = menu;
        recomend.purchaser = go.GetComponent<Purchaser>();
        recomend.priceText = Label("Price", recomend.transform);
        recomend.valueText = Label("Value", recomend.transform);
        Btn("Buy", recomend.transform, recomend.Buy);
        Btn("Close", recomend.transform, recomend.Close);
        menu.recomendDonateButton = recomend;
        return menu;
    }

    /// <summary>A donate pack: the price and coins the game fills in, and its Buy through the store.</summary>
    static GameBonusMagazineItem DonatePack(int pack, Transform parent, Purchaser purchaser)
    {
        // Each call has its own pack parameter, so every Buy lambda asks the Purchaser for its own
        // index.
        var item = UI("Pack_" + pack, parent).AddComponent<GameBonusMagazineItem>();
        item.moneyText = Label("Price", item.transform);
        item.valueText = Label("Value", item.transform);
        Btn("Buy", item.transform, () => purchaser.BuyConsumable(pack));
        return item;
    }

    /// <summary>An item with its two looks: child 0 pays with coins only, child 1 also offers an ad.</summary>
    static GameBonusMagazineItem BonusItem(string name, Transform parent)
    {
        // Two children in a fixed order: Coins_only starts inactive and With_ad active. Callers
        // reach them through GetChild(0) and GetChild(1).
        var item = UI(name, parent).AddComponent<GameBonusMagazineItem>();
        var coins = UI("Coins_only", item.transform, false);
        var withAd = UI("With_ad", item.transform);
        item.moneyText = Label("Price", coins.transform);
        item.valueText = Label("Value", coins.transform);
        item.moneyPromoText = Label("Price", withAd.transform);
        item.valuePromoText = Label("Value", withAd.transform);
        item.valueAdText = Label("AdValue", withAd.transform);
        return item;
    }
}

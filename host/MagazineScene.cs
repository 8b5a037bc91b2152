/*
 * Builds the shop scene in code: the shop controller with its counters, the info panel and special
 * offer, the shared buy and recommend buttons, and then every page. The pages are the donate
 * packs, the nine tower trees, the plane, rocket and skill trees, ability bonuses and player
 * abilities, each with a tab. Tree and Node build each upgrade tree as two steps of three nodes,
 * linked through next and equal lists and connecting lines. Description attaches a description to
 * nodes, pages and locked tabs, binding its stat fields by reflection to labels in one shared
 * panel built by DescriptionPanel. One BuyButtonController and one description panel serve every
 * page. The loader is given all pages and tabs last.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop scene ("magazine"): a tab per upgrade tree (the nine towers, plane, rocket, skill
/// bonuses, ability bonuses, player abilities, donate), the trees in the order of
/// Resources/magazine_info/magazine, the buy button, the info panel and the pop-ups.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The same count drives both the tree pages at 700 and their tabs at 738, so tab i pairs with
    /// towerPages[i].
    /// </summary>
    const int TowerPages = 9;

    /// <summary>
    /// Makes an object with a legacy UnityEngine.UI Text set to the given string, for the fields
    /// and Find lookups below that expect Text.
    /// </summary>
    static Text LegacyText(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A tree node with its looks: locked (deActiveState), open or bought (activeState),
    /// selected (chooseState), and the "new" mark.</summary>
    static TreeElement Node(string name, Transform page, SubMagazineController magazine, BuyButtonController buy, tower_controller.Bonuses ability)
    {
        // The node's own Button calls Call. The node starts locked: only "locked" is active, and
        // "open", "chosen" and "new" are built inactive.
        var node = UI(name, page).AddComponent<TreeElement>();
        node.gameObject.AddComponent<Button>().onClick.AddListener(node.Call);
        node.ability = ability;
        node.magazine = magazine;
        node.buyButton = buy;
        node.activeState = UI("open", node.transform, false);
        node.deActiveState = UI("locked", node.transform);
        node.chooseState = UI("chosen", node.transform, false);
        node.newSign = UI("new", node.transform, false);
        // The node has no price label of its own; it shares the buy button's label.
        node.priceText = buy.priceText;
        node.bonusCountText = Label("Count", node.transform);
        node.expirienceText = Label("XP", node.transform);
        // The equal, next and lines lists start empty; Tree fills them.
        node.equal = new List<TreeElement>();
        node.next = new List<TreeElement>();
        node.lines = new List<LineConnectController>();
        return node;
    }

    /// <summary>The stat labels of each description type, in the order of its child labels A, B, C:
    /// towers (0 to 2), plane (3 to 6), rocket (7 to 10), texts (11 to 13), skill bonuses (15, 16).</summary>
    static readonly string[] DescriptionFields = { "0_damage 0_as", "1_level 1_xp", "2_damage 2_as",
        "3_damage 3_radius 3_timeReaction", "4_damage", "5_damage 5_radius 5_timeReaction", "6_damage 6_num",
        "7_damage 7_radius 7_timeReaction", "8_damage", "9_damage 9_radius 9_timeReaction", "10_damage 10_num",
        "11_desc", "12_desc", "13_desc", "", "bs_damage bs_as", "bs_ch_damage bs_ch_as" };

    /// <summary>The shared description panel: its title and text, the XP needed, and one child of
    /// stat labels per description type (from index 2).</summary>
    static Transform DescriptionPanel(Transform parent)
    {
        // The tower and skill parameter loaders must sit on the panel object itself, because
        // Description fetches them with GetComponent on the panel.
        var panel = UI("Description", parent).AddComponent<MagazineInfoPanelController>();
        panel.gameObject.AddComponent<LoadTowerParametrs>();
        panel.gameObject.AddComponent<LoadSkillsParametrs>();
        // Description finds "Text" and "NeedXP" by these names, and the order makes Type_0 the
        // panel's third child.
        LegacyText("Text", panel.transform);
        LegacyText("NeedXP", panel.transform);
        LegacyText("Value", panel.transform.Find("NeedXP"));
        // Creates 17 groups, Type_0 to Type_16, all inactive. Each holds Text labels A, B and C,
        // and each of those has a Value child. DescriptionFields has one entry per group, so type
        // 3 binds A, B and C to 3_damage, 3_radius and 3_timeReaction.
        for (int type = 0; type <= 16; type++)
        {
            var group = UI("Type_" + type, panel.transform, false);
            foreach (var stat in new[] { "A", "B", "C" }) LegacyText("Value", LegacyText(stat, group.transform).transform);
        }
        return panel.transform;
    }

    /// <summary>A description on a page (its summary, shown when the page opens) or on a button
    /// (shown when pressed).</summary>
    static MagazineItemDescription Description(GameObject on, Transform panel, int type, int towerId, TreeElement updater, Localization.NameList key)
    {
        var d = on.AddComponent<MagazineItemDescription>();
        d.typeDescription = type;
        d.towerId = towerId;
        d.updater = updater;
        d.panelInfoTransform = panel;
        d.towerParametrs = panel.GetComponent<LoadTowerParametrs>();
        d.skillParametrs = panel.GetComponent<LoadSkillsParametrs>();
        // The localized description label is created on the described object itself, not in the
        // panel.
        d.descriptionLocalText = LegacyText("Description", on.transform);
        d.descriptionLocalText.gameObject.AddComponent<Localization>().name = key;
        d.descriptionText = panel.Find("Text").GetComponent<Text>();
        d.needXpText = panel.Find("NeedXP").GetComponent<Text>();
        // With RemoveEmptyEntries, the empty entry for type 14 gives no fields, so nothing is
        // bound for it.
        string[] fields = DescriptionFields[type].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < fields.Length; i++)
            typeof(MagazineItemDescription).GetField("type_" + fields[i] + "Text").SetValue(d, panel.Find("Type_" + type + "/" + "ABC"[i]).GetComponent<Text>());
        // Only objects that already carry a Button get the click listener. Page summaries have
        // none; nodes get theirs in Node, and locked tabs at 760 before Description is called.
        if (on.GetComponent<Button>() != null) on.GetComponent<Button>().onClick.AddListener(d.SetPanelInfoText);
        return d;
    }

    /// <summary>A page's description types (summary, step, first and second node) and texts.</summary>
    static readonly int[] TowerDescriptions = { 0, 1, 2, 2 }, PlaneDescriptions = { 3, 5, 6, 4 }, RocketDescriptions = { 7, 9, 10, 8 }, SkillDescriptions = { 16, 15, 15, 15 };
    /// <summary>
    /// The order is summary, step, first node, second node, matching the type arrays above. A tower
    /// page uses types 0, 1, 2, 2 with these four texts.
    /// </summary>
    static readonly Localization.NameList[] TowerTexts = { Localization.NameList.Magazine_Advice_IncAll, Localization.NameList.Choose_Level_Name,
        Localization.NameList.Magazine_Advice_IncSpeed, Localization.NameList.Magazine_Advice_IncDamage };
    static readonly Localization.NameList[] UnitTexts = { Localization.NameList.Game_Bonus, Localization.NameList.Choose_Level_Name,
        Localization.NameList.Game_Bonus, Localization.NameList.Magazine_Advice_IncDamage };
    static readonly Localization.NameList[] SkillTexts = { Localization.NameList.Magazine_Advice_IncAll, Localization.NameList.Magazine_Advice_IncAll,
        Localization.NameList.Magazine_Advice_IncAllSpeed, Localization.NameList.Magazine_Advice_IncAllDamage };

    /// <summary>A tree page of two steps: a step node, then two nodes that open after it; with
    /// alternatives, the two are a choice of one (speed or damage).</summary>
    static SubMagazineController Tree(string name, Transform pages, TypeMagazine type, int id, MagazineController shop, BuyButtonController buy,
        tower_controller.Bonuses[] abilities, bool alternatives, Transform description, int[] types, Localization.NameList[] texts)
    {
        // The page is created inactive. Its hint objects are set by reflection, so each name in
        // the list must be a public field of SubMagazineController.
        var page = UI(name, pages, false).AddComponent<SubMagazineController>();
        page.type = type;
        page.idMagazine = id;
        page.magazine = shop;
        page.adviceGameObject = UI("Advice", page.transform);
        foreach (var hint in new[] { "allStats", "allDmg", "allSpd", "towerLvl", "towerDmg", "towerSpd", "noMoney", "noXP" })
            typeof(SubMagazineController).GetField(hint).SetValue(page, UI(hint, page.adviceGameObject.transform, false));
        page.magazineElement = new List<TreeElement>();
        for (int step = 0; step < 2; step++)
        {
            // Names come from the enum value and the step, so a tower page gets Level_0, Speed_0,
            // Damage_0, Level_1, Speed_1 and Damage_1.
            var first = Node(abilities[0] + "_" + step, page.transform, page, buy, abilities[0]);
            // Only the step node of step 0 is marked first.
            first.isFirst = step == 0;
            var a = Node(abilities[1] + "_" + step, page.transform, page, buy, abilities[1]);
            var b = Node(abilities[2] + "_" + step, page.transform, page, buy, abilities[2]);
            first.next.AddRange(new[] { a, b });
            // With alternatives, each of the two nodes lists the other in equal.
            if (alternatives) { a.equal.Add(b); b.equal.Add(a); }
            // From the second step on, the previous step's two nodes both lead to the new step
            // node. They are the list's last two entries because each step's nodes are appended
            // first, a, b. After step 0 the list is [first, a, b], so Count - 1 is b and Count - 2
            // is a.
            if (page.magazineElement.Count > 0)
            {
                page.magazineElement[page.magazineElement.Count - 1].next.Add(first);
                page.magazineElement[page.magazineElement.Count - 2].next.Add(first);
            }
            // The step's lines lead to its two nodes; an alternative lights the line to it when chosen.
            foreach (var to in new[] { a, b })
            {
                var line = Line(page.transform, to);
                first.lines.Add(line);
                if (alternatives) to.lines.Add(line);
            }
            page.magazineElement.AddRange(new[] { first, a, b });
            // The node descriptions use entries 1 to 3 of types and texts; the page summary at 594
            // uses entry 0.
            Description(first.gameObject, description, types[1], id, first, texts[1]);
            Description(a.gameObject, description, types[2], id, a, texts[2]);
            Description(b.gameObject, description, types[3], id, b, texts[3]);
        }
        // The page has no Button, so this description gets no click listener and its updater is
        // null.
        Description(page.gameObject, description, types[0], id, null, texts[0]);
        return page;
    }

    /// <summary>
    /// A connecting line starts in its "off" look, with "on" built inactive, and records the node
    /// it leads to.
    /// </summary>
    static LineConnectController Line(Transform page, TreeElement to)
    {
        var line = UI("line", page).AddComponent<LineConnectController>();
        line.active = UI("on", line.transform, false);
        line.deActive = UI("off", line.transform);
        line.toTreeElement = to;
        return line;
    }

    static MagazineChooseButtonController Tab(string name, Transform tabs, BuyButtonController buy, GameObject donate)
    {
        // A tab starts showing only "off" and "image"; "on", "locked" and "new" are built
        // inactive. Every tab gets the same buy button and donate page.
        var tab = UI(name, tabs).AddComponent<MagazineChooseButtonController>();
        tab.onGameObject = UI("on", tab.transform, false);
        tab.offGameObject = UI("off", tab.transform);
        tab.deactiveGameObject = UI("locked", tab.transform, false);
        tab.imageGameObject = UI("image", tab.transform);
        tab.newSign = UI("new", tab.transform, false);
        tab.buyButton = buy;
        tab.donateMagazine = donate;
        tab.gameObject.AddComponent<Button>().onClick.AddListener(tab.OpenMagazine);
        return tab;
    }

    static void Magazine()
    {
        MainCamera();
        var canvas = UI("Canvas", null);
        var fade = Fade(canvas.transform, true, "menu");

        var shopGo = UI("Magazine", canvas.transform);
        var shop = shopGo.AddComponent<MagazineController>();
        shop.fade = fade;
        // The shop's starting values: 100 coins and no experience.
        shop.startMoney = 100;
        shop.startXP = 0;
        shop.moneyTextUnStatic = Label("Coins", shopGo.transform);
        shop.expirienceTexUnStatic = Label("XP", shopGo.transform);
        var purchaser = shopGo.AddComponent<Purchaser>();
        shop.purchaser = purchaser;
        var panel = UI("PanelInfo", shopGo.transform).AddComponent<MagazineInfoPanelController_2>();
        panel.gameObject.AddComponent<Animator>();
        panel.levelText = Label("Level", panel.transform);
        panel.damageText = Label("Damage", panel.transform);
        panel.speedText = Label("Speed", panel.transform);
        // The panel's colours are white for the base, red for wrong and full green for good.
        panel.baseColor = Color.white; panel.wrongColor = Color.red; panel.goodColor = new Color(0, 1, 0);
        shop.panelInfo = panel;
        var offer = UI("SpecialOffer", canvas.transform, false).AddComponent<MagazineSpecialOffer>();
        offer.gameObject.AddComponent<Animator>();
        // Three offer looks, all inactive, inside an offer that also starts inactive.
        offer.typeOffer = new List<GameObject> { UI("Offer_0", offer.transform, false), UI("Offer_1", offer.transform, false), UI("Offer_2", offer.transform, false) };
        offer.newPriceText = Label("NewPrice", offer.transform);
        offer.oldPriceText = Label("OldPrice", offer.transform);
        Btn("Close", offer.transform, offer.Close);
        shop.specialOffer = offer;
        Btn("Play", shopGo.transform, shop.Play, Localization.NameList.MainMenu_Play);
        var leave = shopGo.AddComponent<MagazineInterfaceController>();
        leave.fade = fade;
        Btn("Back", shopGo.transform, leave.Back, Localization.NameList.MainMenu_Back);

        // The buy button and the recommended pack when coins run short
        var buyGo = UI("BuyButton", shopGo.transform);
        var buy = buyGo.AddComponent<BuyButtonController>();
        buy.animatorBuyButton = buyGo.AddComponent<Animator>();
        buy.priceText = Label("Price", buyGo.transform, "-");
        // Buy is passed false and Greyed is not. The Purchaser and the recommend button are both
        // linked to this one buy button.
        buy.activeState = Btn("Buy", buyGo.transform, buy.Buy, false).gameObject;
        buy.deActiveState = Btn("Greyed", buyGo.transform, buy.NotEnoughtMoney).gameObject;
        purchaser.buyButton = buy;
        var recomend = UI("Recomend", shopGo.transform).AddComponent<MagazineRecomendButtonController>();
        recomend.gameObject.AddComponent<Animator>();
        recomend.purchaser = purchaser;
        recomend.priceText = Label("Price", recomend.transform);
        recomend.valueText = Label("Value", recomend.transform);
        // The raycast blocker is a child of the shop, not of the recommend button, and starts
        // inactive.
        recomend.raycastBlocker = UI("Blocker", shopGo.transform, false);
        Btn("Buy", recomend.transform, recomend.Buy);
        Btn("Close", recomend.transform, recomend.Close);
        buy.buyEnoughMoney = recomend;

        // The pages and their tabs
        var pages = UI("Pages", shopGo.transform);
        var tabs = UI("Tabs", shopGo.transform);
        var header = LegacyText("Header", shopGo.transform);
        var donatePage = UI("Donate", pages.transform, false);
        var donateList = donatePage.AddComponent<MagazineDonateController>();
        recomend.magazineDonate = donateList;
        donateList.itemDonate = new List<GameBonusMagazineItem>();
        // Five coin packs, 0 to 4, the same indices the level's bonus menu uses.
        for (int i = 0; i < 5; i++) donateList.itemDonate.Add(DonatePack(i, donatePage.transform, purchaser));
        donateList.xpItemDonate = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // A lambda in a C# for loop would capture the shared i and see its final value. The
            // copy gives the three XP buttons packs 5, 6 and 7.
            int pack = 5 + i;
            donateList.xpItemDonate.Add(Btn("XpPack_" + i, donatePage.transform, () => purchaser.BuyConsumable(pack), false).gameObject);
        }
        var donateHeader = donatePage.AddComponent<SubMagazineDonate>();
        donateHeader.magazineName = header;
        donateHeader.myName = LegacyText("Name", donatePage.transform);
        donateHeader.myName.gameObject.AddComponent<Localization>().name = Localization.NameList.SpecialOffer;
        donateHeader.noAdButton = Btn("NoAd", donatePage.transform, purchaser.BuyNoAds).gameObject;
        donateHeader.unrealButton = Btn("Unreal", donatePage.transform, () => { }).gameObject;

        // Each triple gives the abilities of the step node, the first node and the second node.
        // Tower and skill trees treat their two nodes as alternatives; the plane and rocket trees,
        // built with false, do not.
        var levels = new[] { tower_controller.Bonuses.Level, tower_controller.Bonuses.Speed, tower_controller.Bonuses.Damage };
        var units = new[] { tower_controller.Bonuses.Level, tower_controller.Bonuses.Addition, tower_controller.Bonuses.Damage };
        var skills = new[] { tower_controller.Bonuses.All, tower_controller.Bonuses.Speed, tower_controller.Bonuses.Damage };
        var description = DescriptionPanel(shopGo.transform);
        var towerPages = new List<SubMagazineController>();
        for (int type = 0; type < TowerPages; type++)
            towerPages.Add(Tree("Tower_" + type, pages.transform, TypeMagazine.Tower, type, shop, buy, levels, true, description, TowerDescriptions, TowerTexts));
        var planePage = Tree("Plane", pages.transform, TypeMagazine.Plane, 0, shop, buy, units, false, description, PlaneDescriptions, UnitTexts);
        var rocketPage = Tree("Rocket", pages.transform, TypeMagazine.Rocket, 0, shop, buy, units, false, description, RocketDescriptions, UnitTexts);
        var skillPage = Tree("Skill", pages.transform, TypeMagazine.SkillBonus, 0, shop, buy, skills, true, description, SkillDescriptions, SkillTexts);
        // Ordered as nine towers, plane, rocket, skill, the order the tabs receive as
        // towerMagazines.
        var allTrees = new List<SubMagazineController>(towerPages) { planePage, rocketPage, skillPage };

        var abilityPage = UI("Ability", pages.transform, false).AddComponent<SubMagazineAbilityBonuses>();
        abilityPage.bonusButtons = new List<SubMagazineBonusButton>();
        foreach (var kind in new[] { tower_controller.Bonuses.Damage, tower_controller.Bonuses.Speed })
        {
            var b = UI(kind.ToString(), abilityPage.transform).AddComponent<SubMagazineBonusButton>();
            b.bonus = kind;
            b.buyButton = buy;
            b.priceText = Label("Price", b.transform);
            b.countText = Label("Count", b.transform);
            b.gameObject.AddComponent<Button>().onClick.AddListener(b.Call);
            // The ability buttons use description type 12. The returned description's ability is
            // then pointed back at the button.
            Description(b.gameObject, description, 12, 0, null, kind == tower_controller.Bonuses.Damage
                ? Localization.NameList.Game_DD_Activate : Localization.NameList.Game_DA_Activate).ability = b;
            abilityPage.bonusButtons.Add(b);
        }

        var playerPage = UI("Player", pages.transform, false).AddComponent<SubMagazinePlayerAbilityController>();
        playerPage.magazine = shop;
        playerPage.magazineName = header;
        playerPage.thisMagazineName = LegacyText("Name", playerPage.transform);
        playerPage.thisMagazineName.gameObject.AddComponent<Localization>().name = Localization.NameList.Magazine_Advice_IncAll;
        playerPage.bonusText = new List<Text>();
        playerPage.pricesText = new List<Text>();
        for (int i = 0; i < 2; i++)
        {
            // Copied for the same reason as pack at 685, so the two rows call IncreaseBonus(0) and
            // IncreaseBonus(1).
            int id = i;
            var row = Btn("Ability_" + i, playerPage.transform, () => playerPage.IncreaseBonus(id));
            playerPage.bonusText.Add(LegacyText("Bonus", row.transform));
            playerPage.pricesText.Add(LegacyText("Price", row.transform));
        }

        var chooseButtons = new List<MagazineChooseButtonController>();
        for (int type = 0; type < TowerPages; type++)
        {
            var tab = Tab("Tower_" + type, tabs.transform, buy, donatePage);
            tab.magazineOffThisButton = towerPages[type];
            // Only the first tower tab is marked as the start page.
            tab.isStartMagazine = type == 0;
            chooseButtons.Add(tab);
        }
        MagazineChooseButtonController skillTab = null;
        foreach (var (name, page) in new[] { ("Plane", planePage), ("Rocket", rocketPage), ("Skill", skillPage) })
        {
            var tab = Tab(name, tabs.transform, buy, donatePage);
            tab.magazineOffThisButton = page;
            // The skill tab is kept because the loader takes it separately at 777.
            if (name == "Skill") skillTab = tab;
        }
        var abilityTab = Tab("Ability", tabs.transform, buy, donatePage);
        // The ability tab links its page through magazineAbilityOffThisButton, so the loop below
        // skips it for a locked description.
        abilityTab.magazineAbilityOffThisButton = abilityPage;
        // The true argument includes inactive objects, so every tab built above is reached. Each
        // one gets the full tree list and the ability page.
        foreach (var tab in tabs.transform.GetComponentsInChildren<MagazineChooseButtonController>(true))
        {
            tab.towerMagazines = allTrees;
            tab.abilityMagazine = abilityPage;
            // A locked tab tells the experience its page needs.
            if (tab.magazineOffThisButton == null) continue;
            // The Button is added before Description is called, so Description finds it and wires
            // the click. A click on a locked tab then shows description type 13 for that tab's
            // page.
            tab.deactiveGameObject.AddComponent<Button>();
            Description(tab.deactiveGameObject, description, 13, 0, null, Localization.NameList.Magazine_Advice_NotEnoughtExp).magazineTower = tab.magazineOffThisButton;
        }
        var chooser = tabs.AddComponent<ChooseSubMagazine>();
        chooser.subMagazines = pages.transform;
        // Donate and Player are plain buttons, not tabs, so the loop above does not touch them.
        // The Donate button also calls SetXpItems after opening its page.
        Btn("Donate", tabs.transform, () => { chooser.OpenSubMagazine(donatePage); donateList.SetXpItems(); });
        Btn("Player", tabs.transform, () => chooser.OpenSubMagazine(playerPage.gameObject));

        // The loader is given every page, the tower tabs, the skill tab and the donate list, so it
        // must be built after all of them.
        var loader = UI("Loader", shopGo.transform).AddComponent<SubMagazineXMLLoader>();
        loader.magazine = shop;
        loader.subMagazineAbilityBonus = abilityPage;
        loader.subMagazinePlayer = playerPage;
        loader.subMagazinesTower = towerPages;
        loader.chooseButton = chooseButtons;
        loader.subMagazinesPlane = planePage;
        loader.subMagazinesRocket = rocketPage;
        loader.subMagazineBonus = skillPage;
        loader.chooseButtonSkill = skillTab;
        loader.magazineDonate = donateList;
        loader.maxIdBonus = 10;

        var rank = UI("Rank", shopGo.transform).AddComponent<RankController>();
        rank.rankGameObject = new List<GameObject>();
        // Six entries, matched by index to the six objects Rank_0 to Rank_5 created next, all
        // inactive.
        rank.maxLevel = new List<int> { 0, 3, 6, 10, 15, 21 };
        for (int i = 0; i < 6; i++) rank.rankGameObject.Add(UI("Rank_" + i, rank.transform, false));
        UI("FirstVisit", canvas.transform).AddComponent<MagazineFirstLoadController>();
        Hint(AdviceName.AdviceMagazineBuy, shopGo.transform);
        Hint(AdviceName.AdviceMagazinePlay, shopGo.transform);
        // Built near the start, so it is moved to the canvas's last child to draw over everything
        // added since.
        fade.transform.SetAsLastSibling();
    }
}

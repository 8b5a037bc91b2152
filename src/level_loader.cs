/*
 * Builds a level's starting state from XML text assets and PlayerPrefs when the scene starts.
 * Start reads tower stats first, then the level file. That file sets life and money, enables tower
 * and support buttons, lists the enemy lines and sizes the object pools. Start then restores
 * either an auto-save or, in test mode, a stored stage layout, and computes the difficulty percent
 * from the XML values and the difficulty setting. Most results go into static fields that other
 * classes read, such as tower parameters, enemy lines and pool counts. CountWavePercent later
 * adjusts the running percent as waves pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using System.Globalization;

public class level_loader : MonoBehaviour {

    /// <summary>
    /// Percent taken off per difficulty step (percentToDiff in the level XML). A tenth of it is
    /// also the per-wave step of the level percent.
    /// </summary>
    public static float PERCENTTODIFF;
    //ложный процент(да понял ввел новый процент, каждые (PERCENTTODIFF) таков но каждый раз проиграл процент увел
    public static float PERCENTTOMAXDIFF;
    //реальный процент
    public static float MAXPERCENTTOWAVE;
    /// <summary>
    /// Base percent used instead of the stepped formula when GameParametrs.DIFFICULT is negative
    /// (percentUnreal in the level XML).
    /// </summary>
    public static float PERCENTTOUNREALDIFF;

    /// <summary>
    /// Difficulty-derived starting percent, set by CountBasePercentDiff. It is 100 until then.
    /// </summary>
    public static float BASEPERCENT = 100;
    /// <summary>
    /// Base plus wave and level adjustments; recomputed by CountWavePercent and
    /// LoadCurrentPercentDiff.
    /// </summary>
    public static float CURRENTPERCENT = 100;

    /// <summary>
    /// Never above 0: it resets to 0 on a new wave and only falls by PERCENTTOONEENEMYWAVE, down to
    /// -MAXPERCENTTOWAVE.
    /// </summary>
    public static float PERCENTTOCURRENTWAVE; //процент набранный в данной волне 
    /// <summary>
    /// Kept between 0 and MAXPERCENTTOWAVE by CountWavePercent.
    /// </summary>
    public static float PERCENTTOCURRENTLEVELDIFF;
    //процент набранный с волн этого уровня 

    public static float PERCENTTOONEENEMYWAVE;
    /// <summary>
    /// Step for PERCENTTOCURRENTLEVELDIFF, equal to PERCENTTODIFF / 10.
    /// </summary>
    public static float PERCENTTOONECURRENTLEVELDIFF;

    Transform canvas;

    /// <summary>
    /// Pool sizes per prefab, one entry per child of the matching level_factory container.
    /// initBaseCounter zero-fills them, loadXML raises the tank, plane and ship entries, and
    /// createBasePrefabs spawns that many objects.
    /// </summary>
    public static List<float> needBangs;
    public static List<float> needSmoke;
    public static List<float> needFlash;
    public static List<float> needRockets;
    public static List<float> needTrails;
    public static List<float> needTanks;
    public static List<float> needPlanes;
    public static List<float> needShips;
    /// <summary>
    /// Enemy spawn lines in level XML order; a line with last=true ends a wave.
    /// </summary>
    public static List<enemies_line> enemyLines;
    /// <summary>
    /// Largest enemy total summed over one wave, updated at wave-end lines in loadXML.
    /// </summary>
    int maxNumEnemies = 0;

    /// <summary>
    /// Tower stats indexed [type][level], filled by loadGunsInfo before loadXML and the save
    /// loaders index into it.
    /// </summary>
    public static List<List<gun_parametrs>> towerParametrs;
    public static List<gun_parametrs> bombParametrs;
    public static List<gun_parametrs> planeParametrs;
    public static List<gun_parametrs> bombHelpParametrs;
    /// <summary>
    /// Tower buttons indexed by tower type, except that XML types 7 and 8 open buttons 8 and 7.
    /// </summary>
    public List<button_gun_script> towers;
    public button_gun_script planes;
    public button_gun_script rockets;

    /// <summary>
    /// Money goal read from moneyNeedEarn in the level XML; stays 0 if the level has no money node.
    /// </summary>
    public static int needEarnMoney = 0;

    /// <summary>
    /// When true, Start restores a stored per-level layout instead of an auto-save.
    /// </summary>
    public static bool isTest = false;
    /// <summary>
    /// Puts the loader in test mode for level lvl at difficulty 0. It must run before Start,
    /// because Start and loadXML read isTest and idLevel.
    /// </summary>
    void TestF(int lvl) {
        isTest = true;
        PreLoadSceneController.idLevel = lvl;
        GameParametrs.DIFFICULT = 0;
    }
    public road_controller roadController;
    /// <summary>
    /// Loaded from the TotalEnemies pref, or 0 if that pref is absent.
    /// </summary>
    public static int enemiesDeathCount;

    void Start() {

        // Calls a static method on an Android Java activity class before any level setup.
        AndroidJavaObject jo = new AndroidJavaObject("com.solsania.tankekuaipao.vivo.MainActivity");
        jo.CallStatic("chaping");

        // Order matters below. loadGunsInfo must precede loadXML and the save loaders, which index
        // towerParametrs. initBaseCounter must precede loadXML, which writes the need lists, and
        // createBasePrefabs needs loadXML's counts.
        canvas = GameObject.Find("Canvas").transform;
        initBaseCounter();
        loadGunsInfo();
        RoadUnRepeaterToDefault();
        loadXML();
        roadController.Init();
        createBasePrefabs();

        tank_controller.ClearCurrentTanks();
        plane_controller.ClearCurrentPlanes();
        ship_controller.ClearCurrentShips();
        flash_bullet.ClearCurrentFlash();
        // If the start-game tip flag is absent, every tip flag is cleared so the tips start over
        // together.
        if (!PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameXP);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameAir_Rocket);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameAir_Sniper);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameStartGame);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGamePushTowerToUpdate);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameTowerSetup);
            PlayerPrefs.DeleteKey(PrefManager.AdviceGameTowerUpdate);
        }

        // Test mode restores a stored per-level layout; otherwise a saved level id means an
        // auto-save is restored.
        if (isTest) {
            LoadCurrentProgressStage();
        } else {
            if (PrefManager.HasPref(PrefManager.AutoSaveIdLevel))
                LoadAutoSaveProgressStage();
        }

        // Runs after loadXML (percent values, startLife) and after the auto-save load (DIFFICULT),
        // since both feed the base percent.
        CountBasePercentDiff();
        LoadCurrentPercentDiff();
        if (PrefManager.HasPref(PrefManager.TotalEnemies))
        {
            enemiesDeathCount = PrefManager.GetIntPref(PrefManager.TotalEnemies);
        } else
        {
            enemiesDeathCount = 0;
        }
        // Unity Ads is set up only once a level beyond the first is unlocked, and only if it is
        // not already initialized.
        if (PrefManager.GetIntPref(PrefManager.UnlockLevel) > 1)
        {
            if (!Advertisement.isInitialized)
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
    }
    /// <summary>
    /// Removes every auto-save key: the level, wave, percent, money and life values, the tower keys
    /// and the bonus purchase counts.
    /// </summary>
    void DeleteAutoSave() {
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveIdLevel);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveStageDifficult);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumWave);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumWaveTotal);
        PlayerPrefs.DeleteKey(PrefManager.AutoSavePercentToCurentLevelDiff);
        PlayerPrefs.DeleteKey(PrefManager.AutoSavePercentToCurentLevelWaveDiff);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveMoney);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveLife);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveSpendMoney);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveEarnLifeByBonus);

        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerNum);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerType);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerLevel);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerX);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerY);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerAng);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerStars);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerXpDamage);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerXpSpeed);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerXP);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveTowerkShip);

        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumBuyBonusLife);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumBuyBonusMoney);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumBuyBonusDamage);
        PlayerPrefs.DeleteKey(PrefManager.AutoSaveNumBuyBonusSpeed);
    }

    /// <summary>
    /// Example with PERCENTTODIFF=20 (step 2). A new wave where PERCENTTOCURRENTWAVE is still 0
    /// adds 3 to the level percent, up to MAXPERCENTTOWAVE. Otherwise the wave percent resets to 0
    /// and the level percent drops by 2, not below 0. A call with false lowers the wave percent by
    /// PERCENTTOONEENEMYWAVE, floored at -MAXPERCENTTOWAVE.
    /// </summary>
    public static void CountWavePercent(bool newWave) {
        if (newWave) {
            if (PERCENTTOCURRENTWAVE == 0) {
                PERCENTTOCURRENTLEVELDIFF += 1.5f * PERCENTTOONECURRENTLEVELDIFF;
                if (PERCENTTOCURRENTLEVELDIFF > MAXPERCENTTOWAVE) {
                    PERCENTTOCURRENTLEVELDIFF = MAXPERCENTTOWAVE;
                }
            } else {
                PERCENTTOCURRENTWAVE = 0;
                PERCENTTOCURRENTLEVELDIFF -= PERCENTTOONECURRENTLEVELDIFF;
                if (PERCENTTOCURRENTLEVELDIFF < 0) {
                    PERCENTTOCURRENTLEVELDIFF = 0;
                }
            }
        } else {
            PERCENTTOCURRENTWAVE -= PERCENTTOONEENEMYWAVE;
            if (PERCENTTOCURRENTWAVE < -MAXPERCENTTOWAVE) {
                PERCENTTOCURRENTWAVE = -MAXPERCENTTOWAVE;
            }
        }

        CURRENTPERCENT = BASEPERCENT + PERCENTTOCURRENTWAVE + PERCENTTOCURRENTLEVELDIFF;

    }
    /// <summary>
    /// Example: with percentMaxDiff=100, percentToDiff=20 and DIFFICULT=2, BASEPERCENT = 100 - 2*20
    /// = 60. The wave and level parts come from the auto-save when present, otherwise 0.
    /// </summary>
    void CountBasePercentDiff() {
        if (GameParametrs.DIFFICULT >= 0) {
            BASEPERCENT = PERCENTTOMAXDIFF - GameParametrs.DIFFICULT * PERCENTTODIFF;
        } else {
            BASEPERCENT = PERCENTTOUNREALDIFF;
        }
        if (!PrefManager.HasPref(PrefManager.AutoSavePercentToCurentLevelWaveDiff)) {
            PERCENTTOCURRENTWAVE = 0;
        } else {
            PERCENTTOCURRENTWAVE = PrefManager.GetFloatPref(PrefManager.AutoSavePercentToCurentLevelWaveDiff);
        }
        if (!PrefManager.HasPref(PrefManager.AutoSavePercentToCurentLevelDiff)) {
            PERCENTTOCURRENTLEVELDIFF = 0;
        } else {
            PERCENTTOCURRENTLEVELDIFF = PrefManager.GetFloatPref(PrefManager.AutoSavePercentToCurentLevelDiff);
        }


        // Example: MAXPERCENTTOWAVE=30 and startLife=100 give a step of 3, so ten such steps reach
        // the -30 floor.
        PERCENTTOONEENEMYWAVE = MAXPERCENTTOWAVE / (interface_controller.startLife / 10);
        PERCENTTOONECURRENTLEVELDIFF = PERCENTTODIFF / 10; // 10 волн в уровне

    }

    /// <summary>
    /// Recomputes the sum without changing the wave or level parts, for use after they are
    /// restored.
    /// </summary>
    void LoadCurrentPercentDiff() {
        CURRENTPERCENT = BASEPERCENT + PERCENTTOCURRENTWAVE + PERCENTTOCURRENTLEVELDIFF;
    }
    /// <summary>
    /// Loads Resources level_info/level_&lt;idLevel&gt;; if that asset is missing, TXT is null and
    /// reading its text throws.
    /// </summary>
    void loadXML() {
        TextAsset TXT = (TextAsset)Resources.Load("level_info/level_" + PreLoadSceneController.idLevel, typeof(TextAsset));
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(TXT.text);

        foreach (XmlElement node in xmldoc.SelectNodes("level/start")) {
            // With no auto-save, life and startLife both come from the XML. In test mode the XML
            // money is skipped when a stored stage exists, because LoadCurrentProgressStage sets
            // money later.
            if (!PrefManager.HasPref(PrefManager.AutoSaveIdLevel))
            {
                interface_controller.life = int.Parse(node.GetAttribute("life"));
                interface_controller.startLife = interface_controller.life;
                interface_controller.setLife();
                if (isTest)
                {
                    if (!PrefManager.HasPref(PrefManager.TowerNumInStage, PreLoadSceneController.idLevel))
                    {
                        interface_controller.totalMoney = int.Parse(node.GetAttribute("money"));
                        interface_controller.setMoney(interface_controller.totalMoney);
                    }
                }
                else
                {
                    interface_controller.totalMoney = int.Parse(node.GetAttribute("money"));
                    interface_controller.setMoney(interface_controller.totalMoney);
                }
            }
            else
            {
                // Resuming: the shown life and money come from the save, while startLife and
                // totalMoney still come from the XML as the level's totals.
                interface_controller.life = PrefManager.GetIntPref(PrefManager.AutoSaveLife);
                interface_controller.startLife = int.Parse(node.GetAttribute("life"));
                interface_controller.setLife();
                interface_controller.totalMoney = int.Parse(node.GetAttribute("money"));
                interface_controller.setMoney(PrefManager.GetIntPref(PrefManager.AutoSaveMoney));
                GameParametrs.DIFFICULT = PrefManager.GetIntPref(PrefManager.AutoSaveStageDifficult);
            }

        }
        foreach(XmlElement node in xmldoc.SelectNodes("level/money"))
        {
            needEarnMoney = int.Parse(node.GetAttribute("moneyNeedEarn"));
        }
        foreach (XmlElement node in xmldoc.SelectNodes("level/towerBtn")) {
            int type = int.Parse(node.GetAttribute("type"));

            // A tower is enabled if its type is at most the unlocked tower id, if it is type 0 or
            // 1, or if it is type 2 on any level after the first.
            if (type <= PrefManager.GetIntPref(PrefManager.UnlockTowerID) || type < 2 || (type == 2 && PreLoadSceneController.idLevel > 1)) {
                // Type 7 opens button and pool 8. Type 8 opens slot 7 only above experience level
                // 18, and is otherwise skipped by the type != 8 test below.
                if (type == 7) {
                    towers[8].init(0, 8);
                    // Pools three towers for each loaded level. Example: with 3 levels loaded, 9
                    // createNewTower calls.
                    for (int i = 0; i < 3; i++) {
                        for (int j = 0; j < towerParametrs[8].Count; j++) {
                            level_factory.createNewTower(8, j);
                        }
                    }
                } else if (type == 8 && PrefManager.GetIntPref(PrefManager.ExpirienceLevel) > 18) {
                    towers[7].init(0, 7);
                    for (int i = 0; i < 3; i++) {
                        for (int j = 0; j < towerParametrs[7].Count; j++) {
                            level_factory.createNewTower(7, j);
                        }
                    }
                }
                else
                {
                    if (type != 8) {
                        towers[type].init(0, type);
                        for (int i = 0; i < 3; i++) {
                            for (int j = 0; j < towerParametrs[type].Count; j++) {
                                level_factory.createNewTower(type, j);
                            }
                        }
                    }
                }
            }
        }
        // Each planeBtn node re-inits the plane button with the PlaneBonus pref and pools one
        // air-aim object.
        foreach (XmlElement node in xmldoc.SelectNodes("level/planeBtn")) {
            
            int bonus = PrefManager.GetIntPref(PrefManager.PlaneBonus);

            planes.init(2, bonus);
            level_factory.createNewAirAim();
        }
        foreach (XmlElement node in xmldoc.SelectNodes("level/bombHelpBtn")) {
            int bonus = PrefManager.GetIntPref(PrefManager.RocketBonus);
            rockets.init(3, bonus);
            level_factory.createNewBombHelpAim();
        }


        foreach (XmlElement node in xmldoc.SelectNodes("level/percentDif")) {
            // Invariant culture makes "0.5" parse the same on devices whose locale uses a comma
            // decimal separator.
            PERCENTTOMAXDIFF = float.Parse(node.GetAttribute("percentMaxDiff"), CultureInfo.InvariantCulture);
            PERCENTTODIFF = float.Parse(node.GetAttribute("percentToDiff"), CultureInfo.InvariantCulture);
            MAXPERCENTTOWAVE = float.Parse(node.GetAttribute("percentWaveDelta"), CultureInfo.InvariantCulture);
            PERCENTTOUNREALDIFF = float.Parse(node.GetAttribute("percentUnreal"), CultureInfo.InvariantCulture);
        }

        enemyLines = new List<enemies_line>();
        // maxWave ends up as the number of enemy lines with last=true.
        interface_controller.maxWave = 0;
        foreach (XmlElement node in xmldoc.SelectNodes("level/enemy")) {
            enemies_line tempLine = new enemies_line();
            int type = int.Parse(node.GetAttribute("type"));
            int subType = int.Parse(node.GetAttribute("subType"));
            int road = int.Parse(node.GetAttribute("road"));
            float lives = float.Parse(node.GetAttribute("lives"), CultureInfo.InvariantCulture);
            float speed = float.Parse(node.GetAttribute("speed"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));
            float timeStart = float.Parse(node.GetAttribute("timeStart"), CultureInfo.InvariantCulture);
            float timeDelta = float.Parse(node.GetAttribute("timeDelta"), CultureInfo.InvariantCulture);
            int num = int.Parse(node.GetAttribute("num"));
            bool waitPrevious = bool.Parse(node.GetAttribute("waitPrevious"));
            bool last = bool.Parse(node.GetAttribute("last"));

            if (last) {
                interface_controller.maxWave++;
            }
            tempLine.set(type, subType, road, lives, speed, price, timeStart, timeDelta, num, waitPrevious, last);
            enemyLines.Add(tempLine);
            // totalMoney ends as the start money plus the reward of every enemy, price times num
            // per line.
            interface_controller.totalMoney += price * num;
        }
        int maxEnemies = 0;

        // Running per-subtype enemy counts within the current wave; their highest value becomes
        // the pool size in needTanks, needPlanes and needShips.
        List<float> currentTanks;
        currentTanks = new List<float>();
        for (int i = 0; i < level_factory.tanks.childCount; i++) {
            currentTanks.Add(0);
        }
        List<float> currentPlanes;
        currentPlanes = new List<float>();
        for (int i = 0; i < level_factory.planes.childCount; i++) {
            currentPlanes.Add(0);
        }
        List<float> currentShips;
        currentShips = new List<float>();
        for (int i = 0; i < level_factory.ships.childCount; i++) {
            currentShips.Add(0);
        }

      for (int i = 0; i < enemyLines.Count; i++)
        {
            maxEnemies += enemyLines[i].num;
            if (enemyLines[i].type == 0) {
                // subType must be below the matching level_factory container's child count, or
                // indexing the list throws. Example: tank lines of 5 and 4 for subtype 0 in one
                // wave raise needTanks[0] to 9.
                currentTanks[enemyLines[i].subType] += enemyLines[i].num;
                if (currentTanks[enemyLines[i].subType] > needTanks[enemyLines[i].subType]) {
                    needTanks[enemyLines[i].subType] = currentTanks[enemyLines[i].subType];
                }
            }
            if (enemyLines[i].type == 1) {
                currentPlanes[enemyLines[i].subType] += enemyLines[i].num;
                if (currentPlanes[enemyLines[i].subType] > needPlanes[enemyLines[i].subType]) {
                    needPlanes[enemyLines[i].subType] = currentPlanes[enemyLines[i].subType];
                }
            }
            if (enemyLines[i].type == 2) {
                currentShips[enemyLines[i].subType] += enemyLines[i].num;
                if (currentShips[enemyLines[i].subType] > needShips[enemyLines[i].subType]) {
                    needShips[enemyLines[i].subType] = currentShips[enemyLines[i].subType];
                }
            }

            // A wave-end line folds the wave's enemy total into maxNumEnemies and restarts the
            // sum.
            if (enemyLines[i].last) {
                if (maxEnemies > maxNumEnemies) {
                    maxNumEnemies = maxEnemies;
                }
                maxEnemies = 0;
                if (enemyLines[i].type == 0) {
                    currentTanks[enemyLines[i].subType] = 0;
                }
                if (enemyLines[i].type == 1) {
                    currentPlanes[enemyLines[i].subType] = 0;
                }
                if (enemyLines[i].type == 2) {
                    currentShips[enemyLines[i].subType] = 0;
                }
            }
        }
    }

    /// <summary>
    /// With all=false, towers[0] stays open and only the others close.
    /// </summary>
    public void CloseTowers(bool all) {
        if (!all) {
            for (int i = 1; i < towers.Count; i++) {
                towers[i].Close();
            }
        } else {
            for (int i = 0; i < towers.Count; i++) {
                towers[i].Close();
            }
        }
    }
    public void OpenTowers() {

        for (int i = 0; i < towers.Count; i++) {
            towers[i].Open();
        }
    }
    /// <summary>
    /// Recreates each saved tower at its saved position, angle and XP state. Its stats come from
    /// towerParametrs[type][level], so that level must have been loaded by loadGunsInfo.
    /// </summary>
    void LoadAutoSaveProgressStage() {
        GameParametrs.DIFFICULT = PrefManager.GetIntPref(PrefManager.AutoSaveStageDifficult);
        int towerNum = PrefManager.GetIntPref(PrefManager.AutoSaveTowerNum);
        for (int i = 0; i < towerNum; i++) {
            int type = PrefManager.GetIntPref(PrefManager.AutoSaveTowerType, i);
            int level = PrefManager.GetIntPref(PrefManager.AutoSaveTowerLevel, i);
            float locXTower = PrefManager.GetFloatPref(PrefManager.AutoSaveTowerX, i);
            float locYTower = PrefManager.GetFloatPref(PrefManager.AutoSaveTowerY, i);
            float ang = PrefManager.GetFloatPref(PrefManager.AutoSaveTowerAng, i);
            int stars = PrefManager.GetIntPref(PrefManager.AutoSaveTowerStars, i);
            int xpDamage = PrefManager.GetIntPref(PrefManager.AutoSaveTowerXpDamage, i);
            int xpSpeed = PrefManager.GetIntPref(PrefManager.AutoSaveTowerXpSpeed, i);
            float xp = PrefManager.GetFloatPref(PrefManager.AutoSaveTowerXP, i);
            float kShip = PrefManager.GetFloatPref(PrefManager.AutoSaveTowerkShip, i);
            level_factory.createTower(type,
                level,
                Quaternion.Euler(0, 0, ang),
                new Vector3(locXTower, locYTower, 0),
                towerParametrs[type][level].radius,
                towerParametrs[type][level].damage,
                towerParametrs[type][level].vFire,
                towerParametrs[type][level].vBullet,
                towerParametrs[type][level].price,
                stars, xpDamage, xpSpeed, xp, kShip);
        }
    }
    /// <summary>
    /// Same rebuild as the auto-save path, but with keys scoped to the current level id. It does
    /// nothing if no tower count is stored for that level, and otherwise it also replaces the
    /// money.
    /// </summary>
    void LoadCurrentProgressStage() {
        if (PrefManager.HasPref(PrefManager.TowerNumInStage, PreLoadSceneController.idLevel)) {
            int towerNum = PrefManager.GetIntPref(PrefManager.TowerNumInStage, PreLoadSceneController.idLevel);
            for (int i = 0; i < towerNum; i++) {
                int type = PrefManager.GetIntPref(PrefManager.TowerTypeInStage, PreLoadSceneController.idLevel, i);
                int level = PrefManager.GetIntPref(PrefManager.TowerLevelInStage, PreLoadSceneController.idLevel, i);
                float locXTower = PrefManager.GetFloatPref(PrefManager.TowerXInStage, PreLoadSceneController.idLevel, i);
                float locYTower = PrefManager.GetFloatPref(PrefManager.TowerYInStage, PreLoadSceneController.idLevel, i);
                float ang = PrefManager.GetFloatPref(PrefManager.TowerAngInStage, PreLoadSceneController.idLevel, i);
                int stars = PrefManager.GetIntPref(PrefManager.TowerStarsInStage, PreLoadSceneController.idLevel, i);
                int xpDamage = PrefManager.GetIntPref(PrefManager.TowerXpDamageInStage, PreLoadSceneController.idLevel, i);
                int xpSpeed = PrefManager.GetIntPref(PrefManager.TowerXpSpeedInStage, PreLoadSceneController.idLevel, i);
                float xp = PrefManager.GetFloatPref(PrefManager.TowerXPInStage, PreLoadSceneController.idLevel, i);
                float kShip = PrefManager.GetFloatPref(PrefManager.TowerkShipInStage, PreLoadSceneController.idLevel, i);
                level_factory.createTower(type,
                    level,
                    Quaternion.Euler(0, 0, ang),
                    new Vector3(locXTower, locYTower, 0),
                    towerParametrs[type][level].radius,
                    towerParametrs[type][level].damage,
                    towerParametrs[type][level].vFire,
                    towerParametrs[type][level].vBullet,
                    towerParametrs[type][level].price,
                    stars, xpDamage, xpSpeed, xp, kShip);
            }
            interface_controller.totalMoney = PrefManager.GetIntPref(PrefManager.StageMoney, PreLoadSceneController.idLevel);
            interface_controller.setMoney(interface_controller.totalMoney);
        }
    }
    /// <summary>
    /// Adds one zero per child of each level_factory container, so the need lists line up index by
    /// index with the prefabs they size.
    /// </summary>
    void initBaseCounter() {
        needBangs = new List<float>();
        needSmoke = new List<float>();
        needFlash = new List<float>();
        needRockets = new List<float>();
        needTrails = new List<float>();
        needPlanes = new List<float>();
        needTanks = new List<float>();
        needShips = new List<float>();
        for (int i = 0; i < level_factory.bangs.childCount; i++) {
            needBangs.Add(0);
        }
        for (int i = 0; i < level_factory.smoke.childCount; i++) {
            needSmoke.Add(0);
        }
        for (int i = 0; i < level_factory.flashTransform.childCount; i++) {
            needFlash.Add(0);
        }
        for (int i = 0; i < level_factory.rockets.childCount; i++) {
            needRockets.Add(0);
        }
        for (int i = 0; i < level_factory.trails.childCount; i++) {
            needTrails.Add(0);
        }
        for (int i = 0; i < level_factory.tanks.childCount; i++) {
            needTanks.Add(0);
        }
        for (int i = 0; i < level_factory.planes.childCount; i++) {
            needPlanes.Add(0);
        }
        for (int i = 0; i < level_factory.ships.childCount; i++) {
            needShips.Add(0);
        }
    }

    /// <summary>
    /// Fresh empty lists, so road choices from an earlier level do not carry into this one.
    /// </summary>
    void RoadUnRepeaterToDefault() {
        tank_controller.prevRoad = new List<List<int>>();
        plane_controller.prevRoad = new List<List<int>>();
        ship_controller.prevRoad = new List<List<int>>();
    }
    void createBasePrefabs() {
        for (int i = 0; i < level_factory.tanks.childCount; i++) {
            // Tank pools are capped at 100 per subtype.
            int n = (int)Mathf.Clamp(needTanks[i], 0, 100);
            for (int j = 0; j < n; j++) {
                level_factory.createNewEnemy(0, i);
            }
        }
        for (int i = 0; i < level_factory.planes.childCount; i++) {
            for (int j = 0; j < needPlanes[i]; j++) {
                level_factory.createNewEnemy(1, i);
            }
        }
        for (int i = 0; i < level_factory.ships.childCount; i++) {
            for (int j = 0; j < needShips[i]; j++) {
                level_factory.createNewEnemy(2, i);
            }
        }
        for (int i = 0; i < level_factory.rockets.childCount; i++) {
            for (int j = 0; j < needRockets[i]; j++) {
                level_factory.createNewRocket(i);
            }
        }
        for (int i = 0; i < level_factory.bangs.childCount; i++) {
            // Bang type 0 follows needBangs[0]; every other bang type gets a fixed 10 instances.
            if (i == 0) {
                for (int j = 0; j < needBangs[0]; j++) {
                    level_factory.createNewBang(i);
                }
            } else {
                for (int j = 0; j < 10; j++) {
                    level_factory.createNewBang(i);
                }
            }

        }
        for (int i = 0; i < level_factory.flashTransform.childCount; i++) {
            for (int j = 0; j < needFlash[i]; j++) {
                level_factory.createNewFlash(i);
            }
        }
        for (int i = 0; i < level_factory.trails.childCount; i++) {
            // Trail pools are capped at 300 each, and the capped count is appended to
            // trailCurrentId in trail order.
            int needLoad = (int)Mathf.Clamp(needTrails[i], 0, 300);
            level_factory.trailCurrentId.Add(needLoad);

            for (int j = 0; j < needLoad; j++) {
                level_factory.createNewTrail(i);
            }
        }
    }

    /// <summary>
    /// Reads Resources towers_info/towers_info into towerParametrs and the bomb, plane and
    /// support-bomb lists, applying damage and fire-rate bonuses from prefs.
    /// </summary>
    void loadGunsInfo() {

        TextAsset TXT = (TextAsset)Resources.Load("towers_info/towers_info", typeof(TextAsset));
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(TXT.text);
        towerParametrs = new List<List<gun_parametrs>>();
        foreach (XmlElement node in xmldoc.SelectNodes("info/tower")) {
            gun_parametrs temp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            int level = int.Parse(node.GetAttribute("level"));

            bool addTower = false;

            // Type 2 keeps every level. Other types keep levels 0 to 2, and level 3 or above only
            // when the TowerBonus pref for (type, level - 3) is 1.
            if (type == 2) {
                addTower = true;
            } else {
                if (level < 3) {
                    addTower = true;
                } else {
                    if (PrefManager.GetIntPref(PrefManager.TowerBonus, type, level - 3) == 1) {
                        addTower = true;
                    }
                }
            }
            if (addTower) {
                float radius = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);

                float bonus = 0;
                if (PrefManager.HasPref(PrefManager.BonusSkillDamage))
                    bonus += PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
                if (PrefManager.HasPref(PrefManager.TowerDamageBonus, type))
                    bonus += PrefManager.GetIntPref(PrefManager.TowerDamageBonus, type);
                // Bonus percentages add before scaling. Example: skill 10 plus tower bonus 5 gives
                // 1.15, so damage 20 becomes 23.
                bonus = 1 + bonus / 100f;
                float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture) * bonus;
                float vFire = float.Parse(node.GetAttribute("vFire"), CultureInfo.InvariantCulture);
                float vBullet = float.Parse(node.GetAttribute("vBullet"), CultureInfo.InvariantCulture);
                int price = int.Parse(node.GetAttribute("price"));
                float expirience = float.Parse(node.GetAttribute("expirience"), CultureInfo.InvariantCulture);
                float kShip = float.Parse(node.GetAttribute("kShip"), CultureInfo.InvariantCulture);

                // The fire-rate bonus applies to every tower but types 2 and 4.
                if (type != 2 && type != 4) {
                    float bonusVfire = 0;
                    if (PrefManager.HasPref(PrefManager.BonusSkillSpeed))
                        bonusVfire += PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
                    if (PrefManager.HasPref(PrefManager.TowerAttackSpeedBonus, type))
                        bonusVfire += PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, type);
                    bonusVfire = 1 + bonusVfire / 100f;
                    vFire *= bonusVfire;
                }
                temp.set(type, level, radius, damage, vFire, vBullet, price, expirience, kShip);
                // Lists grow by one only when type or level equals the current count. Kept entries
                // must therefore come in ascending type and level order with no gaps, or the
                // indexing below throws. A repeated type and level overwrites the earlier entry.
                if (type == towerParametrs.Count) {
                    towerParametrs.Add(new List<gun_parametrs>());
                }
                if (level == towerParametrs[type].Count) {
                    towerParametrs[type].Add(new gun_parametrs());
                }
                towerParametrs[type][level] = temp;
            }
        }

        // Bombs, planes and support bombs are appended in XML order, so their list index is their
        // position in the file, not their type attribute.
        bombParametrs = new List<gun_parametrs>();
        foreach (XmlElement node in xmldoc.SelectNodes("info/bomb")) {
            gun_parametrs temp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            float radius = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));
            temp.set(type, radius, damage, price);
            bombParametrs.Add(temp);
        }


        planeParametrs = new List<gun_parametrs>();
        foreach (XmlElement node in xmldoc.SelectNodes("info/plane")) {
            gun_parametrs temp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            int num = int.Parse(node.GetAttribute("num"));
            float v = float.Parse(node.GetAttribute("v"), CultureInfo.InvariantCulture);
            float radius = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            float timeAttack = float.Parse(node.GetAttribute("timeAttack"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));
            temp.setWN(type, num, v, radius, damage, timeAttack, price);
            planeParametrs.Add(temp);
        }
        bombHelpParametrs = new List<gun_parametrs>();
        foreach (XmlElement node in xmldoc.SelectNodes("info/bombHelp")) {
            gun_parametrs temp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            int num = int.Parse(node.GetAttribute("num"));
            float v = float.Parse(node.GetAttribute("v"), CultureInfo.InvariantCulture);
            float radius = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float damage = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            float timeAttack = float.Parse(node.GetAttribute("timeAttack"), CultureInfo.InvariantCulture);
            int price = int.Parse(node.GetAttribute("price"));
            temp.setWN(type, num, v, radius, damage, timeAttack, price);
            bombHelpParametrs.Add(temp);
        }
    }
}

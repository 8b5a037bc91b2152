/*
 * Static wrapper over Unity PlayerPrefs that holds the key names used across the game and reads or
 * writes int, float and string values. The indexed overloads build a composite key by joining the
 * base name and each int argument with underscores. A read therefore reaches a stored value only
 * when it passes the same base name and the same arguments in the same order as the write. Keys
 * that were never stored come back as PlayerPrefs defaults, so callers use HasPref to tell an
 * unset key from a stored zero.
 */
using UnityEngine;

public class PrefManager : MonoBehaviour {

    /// <summary>
    /// These names are public static and not readonly. Assigning to one changes the key every
    /// caller uses from then on, and values saved under the old name are no longer found.
    /// </summary>
    public static string Language = "Language";
    public static string Difficult = "Difficult";
    public static string SoundEffect = "SoundEffect";
    public static string SoundMusic = "SoundMusic";

    /// <summary>
    /// UnlockLevel is read by PreLoadSceneController, which offers an ad only when its value is
    /// above 1.
    /// </summary>
    public static string UnlockLevel = "UnlockLevel";
    public static string UnlockStage = "UnlockStage";
    public static string UnlockTowerID = "UnlockTowerID";
    public static string UnlockLevelUnreal = "UnlockLevelUnreal";
    public static string TotalEnemies = "TotalEnemies";
    public static string NumRewards = "NumRewards";
    public static string TimeRewards = "TimeRewards";
    public static string SpecialOffer = "SpecialOffer";
    public static string SpecialOfferCount = "SpecialOfferCount";
    public static string IsBronzeLevel = "IsBronzeLevel";
    public static string IsSilverLevel = "IsSilverLevel";
    public static string IsGoldLevel = "IsGoldLevel";
    public static string IsBrillLevel = "IsBrillLevel";
    public static string StartLiveLevel = "StartLiveLevel";
    public static string EndLiveLevel = "EndLiveLevel";
    /// <summary>
    /// Each Advice key works as a flag whose mere presence matters. tower_menu writes
    /// AdviceGameTowerUpdate and checks it and AdviceGameStartGame with HasPref.
    /// </summary>
    public static string AdviceChoosePlay = "AdviceChoosePlay";
    public static string AdviceChooseReward = "AdviceChooseReward";
    public static string AdviceMagazineBuy = "AdviceMagazineBuy";
    public static string AdviceMagazineCallUpdate = "AdviceMagazineCallUpdate";
    public static string AdviceMagazinePlay = "AdviceMagazinePlay";
    public static string AdviceGameTowerSetup = "AdviceGameTowerSetup";
    public static string AdviceGamePushTowerToUpdate = "AdviceGamePushTowerToUpdate";
    public static string AdviceGameTowerUpdate = "AdviceGameTowerUpdate";
    public static string AdviceGameStartGame = "AdviceGameStartGame";
    public static string AdviceGameXP = "AdviceGameXP";
    public static string AdviceGameAir_Rocket = "AdviceGameAir_Rocket";
    public static string AdviceGameAir_Sniper = "AdviceGameAir_Sniper";
    public static string StageMoney = "StageMoney";
    /// <summary>
    /// Keys ending in an underscore gain a second one when used with an indexed overload, so
    /// TowerNumInStage with arg 3 becomes "TowerNumInStage__3".
    /// </summary>
    public static string TowerNumInStage = "TowerNumInStage_";
    public static string TowerTypeInStage = "TowerTypeInStage";
    public static string TowerLevelInStage = "TowerLevelInStage";
    public static string TowerXInStage = "TowerXInStage";
    public static string TowerYInStage = "TowerYInStage";
    public static string TowerAngInStage = "TowerAngInStage";
    public static string TowerStarsInStage = "TowerStarsInStage";
    public static string TowerXpDamageInStage = "TowerXpDamageInStage";
    public static string TowerXpSpeedInStage = "TowerXpSpeedInStage";
    public static string TowerXPInStage = "TowerXPInStage";
    public static string TowerkShipInStage = "TowerkShipInStage";
    /// <summary>
    /// AutoSave keys are plain names; indexed overloads add the per-item numbers to them.
    /// </summary>
    public static string AutoSaveIdLevel = "AutoSaveIdLevel";
    public static string AutoSaveStageDifficult = "AutoSaveStageDifficult";
    public static string AutoSaveNumWave = "AutoSaveNumWave";
    public static string AutoSaveNumWaveTotal = "AutoSaveNumWaveTotal";
    public static string AutoSavePercentToCurentLevelDiff = "AutoSavePercentToCurentLevelDiff";
    public static string AutoSavePercentToCurentLevelWaveDiff = "AutoSavePercentToCurentLevelWaveDiff";
    public static string AutoSaveMoney = "AutoSaveMoney";
    public static string AutoSaveLife = "AutoSaveLife";
    public static string AutoSaveSpendMoney = "AutoSaveSpendMoney";
    public static string AutoSaveEarnLifeByBonus = "AutoSaveEarnLifeByBonus";
    public static string AutoSaveTowerNum = "AutoSaveTowerNum";
    public static string AutoSaveTowerType = "AutoSaveTowerType";
    public static string AutoSaveTowerLevel = "AutoSaveTowerLevel";
    public static string AutoSaveTowerX = "AutoSaveTowerX";
    public static string AutoSaveTowerY = "AutoSaveTowerY";
    public static string AutoSaveTowerAng = "AutoSaveTowerAng";
    public static string AutoSaveTowerStars = "AutoSaveTowerStars";
    public static string AutoSaveTowerXpDamage = "AutoSaveTowerXpDamage";
    public static string AutoSaveTowerXpSpeed = "AutoSaveTowerXpSpeed";
    public static string AutoSaveTowerXP = "AutoSaveTowerXP";
    public static string AutoSaveTowerkShip = "AutoSaveTowerkShip";
    public static string AutoSaveNumBuyBonusLife = "AutoSaveNumBuyBonusLife";
    public static string AutoSaveNumBuyBonusMoney = "AutoSaveNumBuyBonusMoney";
    public static string AutoSaveNumBuyBonusDamage = "AutoSaveNumBuyBonusDamage";
    public static string AutoSaveNumBuyBonusSpeed = "AutoSaveNumBuyBonusSpeed";
    public static string BonusDamage = "BonusDamage";
    public static string BonusAS = "BonusAS";
    /// <summary>
    /// These names also end in an underscore, so BonusSkillDamage with arg 2 gives the key
    /// "BonusSkill_Damage__2".
    /// </summary>
    public static string BonusSkillSubBonus = "BonusSkill_Sub_Bonus_";
    public static string BonusSkillSubChooseBonus = "BonusSkill_Sub_Choose_Bonus_";
    public static string BonusSkillDamage = "BonusSkill_Damage_";
    public static string BonusSkillSpeed = "BonusSkill_Speed_";
    public static string BonusSkillAll = "BonusSkill_All_";
    public static string PlaneBonus = "Plane_IdBonus_";
    public static string PlaneSubBonus = "Plane_Sub_Bonus_";
    public static string PlaneDamageBonus = "Plane_Damage_Bonus_";
    public static string RocketBonus = "Rocket_IdBonus_";
    public static string RocketSubBonus = "Rocket_Sub_Bonus_";
    public static string RocketDamageBonus = "Rocket_Damage_Bonus_";
    public static string TowerBonus = "Tower_IdBonus_";
    public static string TowerDamageBonus = "Tower_Damage_Bonus_";
    public static string TowerAttackSpeedBonus = "Tower_AttackSpeed_Bonus_";
    public static string TowerSubBonus = "Tower_Sub_Bonus_";
    public static string TowerSubChooseBonus = "Tower_Sub_Choose_Bonus_";
    public static string PlayerBonus = "Player_IdBonus_";
    public static string PlayerSteps = "Player_IdBonus_Step_";
    public static string MagazineMoney = "Magazine_Money";
    public static string ExpirienceLevel = "ExpirienceLevel";
    /// <summary>
    /// Level_ names end in an underscore too, so LevelScore with arg 5 gives "Level_Score__5".
    /// </summary>
    public static string LevelScore = "Level_Score_";
    public static string LevelDiff = "Level_Diff_";
    public static string LevelLifes = "Level_Lifes_";
    public static string NoAD = "NoAD";
    /// <summary>
    /// AdviceManager stores here the index of the tip it last showed.
    /// </summary>
    public static string CurAdvice = "CurAdvice";
    public static string IsShowRate = "IsShowRate";
    public static string LastDateVisit = "LastDateVisit";
    public static string RewardBonusDmg = "RewardBonusDmg";
    public static string RewardBonusMoney = "RewardBonusMoney";
    public static string NumSessions = "NumSessions";
    public static string TotalMoney = "TotalMoney";
    public static string NumWatchAD = "NumWatchAD";
    public static string IsShare = "IsShare";
    public static string IsMagazineFirstLoadingComplite = "IsMagazineFirstLoadingComplite";
    public static string IsSkipReward = "IsSkipReward";
    public static string IsUnlockFPS = "IsUnlockFPS";
    /// <summary>
    /// Read only through HasDataPref and GetDataPref.
    /// </summary>
    public static string Data = "Data";

    /// <summary>
    /// Returns true only when the Data key has been stored.
    /// </summary>
    public static bool HasDataPref() {
        if(PlayerPrefs.HasKey(Data))
            return true;
        else
            return false;
    }
    /// <summary>
    /// The plain key is distinct from any indexed key, so HasPref("X") says nothing about "X_0".
    /// </summary>
    public static bool HasPref(string name) {
        if(PlayerPrefs.HasKey(name))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Checks name_arg; name "Difficult" with arg 2 checks "Difficult_2".
    /// </summary>
    public static bool HasPref(string name, int arg) {
        if(PlayerPrefs.HasKey(name + "_" + arg))
            return true;
        else
            return false;
    }
    /// <summary>
    /// Checks name_arg1_arg2, so the order of the arguments matters: (1, 2) and (2, 1) are
    /// different keys.
    /// </summary>
    public static bool HasPref(string name, int arg1, int arg2) {
        if(PlayerPrefs.HasKey(name + "_" + arg1 + "_" + arg2))
            return true;
        else
            return false;
    }
    /// <summary>
    /// Checks name_arg1_arg2_arg3, with the same order rule as the two-argument form.
    /// </summary>
    public static bool HasPref(string name, int arg1, int arg2, int arg3) {
        if(PlayerPrefs.HasKey(name + "_" + arg1 + "_" + arg2 + "_" + arg3))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns the string stored under Data, or the PlayerPrefs default when nothing is stored.
    /// </summary>
    public static string GetDataPref() {
        return PlayerPrefs.GetString(Data);
    }
    public static string GetStringPref(string name) {
        return PlayerPrefs.GetString(name);
    }
    /// <summary>
    /// Returns 0 when the key is missing. For example, AdviceManager uses HasPref first to tell a
    /// missing key from a stored 0.
    /// </summary>
    public static int GetIntPref(string name) {
        return PlayerPrefs.GetInt(name);
    }
    /// <summary>
    /// Reads name_arg; GetIntPref("LevelScore", 4) would read "Level_Score__4".
    /// </summary>
    public static int GetIntPref(string name, int arg) {
        string value = name + "_" + arg;
        return PlayerPrefs.GetInt(value);
    }
    /// <summary>
    /// Reads name_arg1_arg2 and must match the argument order used by the SetPref call that wrote
    /// it.
    /// </summary>
    public static int GetIntPref(string name, int arg1, int arg2) {
        string value = name + "_" + arg1 + "_" + arg2;
        return PlayerPrefs.GetInt(value);
    }
    /// <summary>
    /// Reads name_arg1_arg2_arg3 with the same ordering rule.
    /// </summary>
    public static int GetIntPref(string name, int arg1, int arg2, int arg3) {
        string value = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
        return PlayerPrefs.GetInt(value);
    }
    /// <summary>
    /// Returns 0 for a missing key, just like the int form.
    /// </summary>
    public static float GetFloatPref(string name) {
        return PlayerPrefs.GetFloat(name);
    }
    /// <summary>
    /// Builds name_arg, then reads it as a float.
    /// </summary>
    public static float GetFloatPref(string name, int arg) {
        string value = name + "_" + arg;
        return PlayerPrefs.GetFloat(value);
    }
    /// <summary>
    /// Builds name_arg1_arg2, then reads it as a float.
    /// </summary>
    public static float GetFloatPref(string name, int arg1, int arg2) {
        string value = name + "_" + arg1 + "_" + arg2;
        return PlayerPrefs.GetFloat(value);
    }
    /// <summary>
    /// Builds name_arg1_arg2_arg3, then reads it as a float.
    /// </summary>
    public static float GetFloatPref(string name, int arg1, int arg2, int arg3) {
        string value = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
        return PlayerPrefs.GetFloat(value);
    }

    public static void SetDataPref() {
    }
    /// <summary>
    /// Writes the string under the plain name; Localization stores the language code this way.
    /// </summary>
    public static void SetPref(string name, string value) {

        PlayerPrefs.SetString(name, value);
    }
    /// <summary>
    /// Writes under the plain name with no suffix.
    /// </summary>
    public static void SetPref(string name, int value) {
        PlayerPrefs.SetInt(name, value);
    }
    public static void SetPref(string name, float value) {
        PlayerPrefs.SetFloat(name, value);
    }
    /// <summary>
    /// The last argument is always the value and the ints before it form the key, so SetPref("X",
    /// 3, 5) stores 5 under "X_3".
    /// </summary>
    public static void SetPref(string name, int arg, int value) {
        string key = name + "_" + arg;
        PlayerPrefs.SetInt(key, value);
    }
    /// <summary>
    /// A float literal as the last argument picks this overload, so SetPref("X", 3, 5f) stores 5 as
    /// a float under "X_3".
    /// </summary>
    public static void SetPref(string name, int arg, float value) {
        string key = name + "_" + arg;
        PlayerPrefs.SetFloat(key, value);
    }
    /// <summary>
    /// SetPref("X", 1, 2, 7) stores 7 under "X_1_2", not 2 under "X_1".
    /// </summary>
    public static void SetPref(string name, int arg1, int arg2, int value) {
        string key = name + "_" + arg1 + "_" + arg2;
        PlayerPrefs.SetInt(key, value);
    }
    /// <summary>
    /// Four ints after the name mean three key parts and a value: SetPref("X", 1, 2, 3, 9) stores 9
    /// under "X_1_2_3".
    /// </summary>
    public static void SetPref(string name, int arg1, int arg2, int arg3, int value) {
        string key = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
        PlayerPrefs.SetInt(key, value);
    }
    /// <summary>
    /// Float counterpart of the two-argument int writer; it builds the same key shape.
    /// </summary>
    public static void SetPref(string name, int arg1, int arg2, float value) {
        string key = name + "_" + arg1 + "_" + arg2;
        PlayerPrefs.SetFloat(key, value);
    }
    /// <summary>
    /// Float counterpart of the three-argument int writer; it builds the same key shape.
    /// </summary>
    public static void SetPref(string name, int arg1, int arg2, int arg3, float value) {
        string key = name + "_" + arg1 + "_" + arg2 + "_" + arg3;
        PlayerPrefs.SetFloat(key, value);
    }

}

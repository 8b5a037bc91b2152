/// <summary>
/// Tutorial hint names. Each name is also the PlayerPrefs key that marks the hint as done (the
/// Advice* keys of PrefManager).
/// </summary>
public enum AdviceName
{
    AdviceChoosePlay,
    AdviceChooseReward,
    AdviceMagazineBuy,
    AdviceMagazineCallUpdate,
    AdviceMagazinePlay,
    AdviceGameTowerSetup,
    AdviceGamePushTowerToUpdate,
    AdviceGameTowerUpdate,
    AdviceGameStartGame,
    AdviceGameXP,
    AdviceGameAir_Rocket,
    AdviceGameAir_Sniper
}

/*
 * Shows the lose screen and handles its two exits. While the screen is enabled, gameplay is paused
 * through GameParametrs.ISPLAY and the static IsShow flag is set, and disabling the screen undoes
 * both. ExitGame fades to the level-choice scene. Restart wipes the autosaved run and fades to the
 * preload scene.
 */
using UnityEngine;

public class LoseGameMenu : MonoBehaviour
{
    public FadeController fade;

    
    /// <summary>
    /// This flag is static, so it is shared across instances and survives scene reloads.
    /// interface_controller.Update reads it to block the Escape menu while this screen is up, and
    /// interface_controller.Start resets it to false.
    /// </summary>
    public static bool IsShow = false;

    void OnEnable()
    {
        GameParametrs.ISPLAY = false;
        IsShow = true;
    }

    void OnDisable()
    {
        GameParametrs.ISPLAY = true;
        IsShow = false;
    }


    public void ExitGame()
    {
        // If the fade is not closed, the click is dropped rather than queued, so the player has to
        // press again.
        if (FadeController.isClose == true)
        {
            // The time scale is set back to 1 through camera_controller before the fade coroutine
            // starts the scene switch.
            camera_controller.SetTimeScale(1.0f);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }
    
    /// <summary>
    /// This method is not gated on FadeController.isClose, unlike ExitGame. Removing
    /// AutoSaveIdLevel matters because interface_controller.Start checks that key to decide whether
    /// to restore spendMoney and earnLifeByBonus, so the next start counts from zero.
    /// </summary>
    public void Restart()
    {
        //удаляем сохранение уровня на который заходили и умерли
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
        // The game goes back through the preload scene rather than the choose scene used by
        // ExitGame.
        StartCoroutine(fade.StartSwitch(SceneSwitcher.preloadSceneName));
    }

}

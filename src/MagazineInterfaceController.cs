/*
 * Start deletes every autosave key listed below, clearing any stored in-progress level state. The
 * Escape key and Back both fade to the choose scene, but only after the play advice is recorded
 * and while the fade is closed.
 */
using UnityEngine;

public class MagazineInterfaceController : MonoBehaviour
{
    public FadeController fade;
	void Start ()
    {
        DeleteAutoSave();
    }

    void DeleteAutoSave()
    {
        // Deleting a key that is not present does nothing, so this is harmless on a first visit.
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

    void Update()
    {
        // Back key leaves only when no fade is running and, as Back, after the play tutorial step.
        if (Input.GetKeyDown(KeyCode.Escape) && FadeController.isClose && PrefManager.HasPref(PrefManager.AdviceMagazinePlay))
        {
            fps_Controller.Activate(0.5f);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }

    /// <summary>
    /// Back applies the same two gates as the Escape key, checked as nested conditions.
    /// </summary>
    public void Back()
    {
        if(PrefManager.HasPref(PrefManager.AdviceMagazinePlay))
        {
            if (FadeController.isClose)
            {
                // Activate runs before the coroutine starts, matching the other scene switches in
                // the shop.
                fps_Controller.Activate(0.5f);
                StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
            }
        }
    }
}

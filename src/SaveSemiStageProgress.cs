/*
 * Writes game progress into PlayerPrefs through PrefManager by two paths. SaveProgressStage stores
 * the level's money and has each active tower save itself under a running index, followed by the
 * tower count. Activate, when isActive is set, shows this object and writes an autosave snapshot:
 * level id, wave numbers, difficulty percentages, economy, life, difficulty, towers and bonus menu
 * values. Both tower walks go three levels deep under level_factory.towers and skip inactive
 * towers. The saved indices therefore run 0 to n−1 and the count alone is enough to read them
 * back. LoseGameMenu.Restart deletes the autosave keys written here.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SaveSemiStageProgress : MonoBehaviour
{
    
    public bool isActive = true;
    public GameBonusMenuController bonusMenu;

    public void SaveProgressStage()
    {
        PrefManager.SetPref(PrefManager.StageMoney, PreLoadSceneController.idLevel, interface_controller.money);
        int towerNum = 0;
        // Indices follow hierarchy order over active towers only. For example, if the towers are
        // active, inactive, active, they are saved as 0 and 1 with a count of 2.
        for (int i = 0; i < level_factory.towers.childCount; i++)
        {
            for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
            {
                for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
                {
                    if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k).gameObject.activeSelf)
                    {
                        level_factory.towers.GetChild(i).GetChild(j).GetChild(k).GetComponent<tower_controller>()
                            .SaveInProgressStage(towerNum);
                        towerNum++;
                    }         
                }
            }
           
        }   
        PrefManager.SetPref(PrefManager.TowerNumInStage, PreLoadSceneController.idLevel, towerNum);
    }

    public void DeleteProgressStage()
    {
        // Only the tower count key is removed. The money and per-tower keys written by
        // SaveProgressStage remain.
        PlayerPrefs.DeleteKey(PrefManager.TowerNumInStage + "_" + PreLoadSceneController.idLevel);
    }

    /// <summary>
    /// Активация данного объекта
    /// </summary>
    /// <param name="numWave">Порядок текущей волны противников в рамках одной из сложностей</param>
    /// <param name="numWaveTotal">Порядок текущей волны противников за всю игру</param>
    public void Activate(int numWave, int numWaveTotal)
    {
        // When isActive is false, nothing is shown and no autosave is written.
        if (isActive)
        {
            gameObject.SetActive(true);
            AutoSaveProgressStage(numWave, numWaveTotal);    
        }
    }

    private void AutoSaveProgressStage(int numWave, int numWaveTotal)
    {
        // AutoSaveIdLevel is the key that interface_controller.Start checks to decide whether to
        // restore spendMoney and earnLifeByBonus.
        PrefManager.SetPref(PrefManager.AutoSaveIdLevel, PreLoadSceneController.idLevel);
        PrefManager.SetPref(PrefManager.AutoSaveNumWave, numWave);
        PrefManager.SetPref(PrefManager.AutoSaveNumWaveTotal, numWaveTotal);
        PrefManager.SetPref(PrefManager.AutoSavePercentToCurentLevelDiff, level_loader.PERCENTTOCURRENTLEVELDIFF);
        PrefManager.SetPref(PrefManager.AutoSavePercentToCurentLevelWaveDiff, level_loader.PERCENTTOCURRENTWAVE);
        PrefManager.SetPref(PrefManager.AutoSaveSpendMoney, interface_controller.spendMoney);
        PrefManager.SetPref(PrefManager.AutoSaveEarnLifeByBonus, interface_controller.earnLifeByBonus);
        PrefManager.SetPref(PrefManager.AutoSaveMoney, interface_controller.money);
        PrefManager.SetPref(PrefManager.AutoSaveLife, interface_controller.life);
        PrefManager.SetPref(PrefManager.AutoSaveStageDifficult, GameParametrs.DIFFICULT);
        int towerNum = 0;
        for (int i = 0; i < level_factory.towers.childCount; i++)
        {
            for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
            {
                for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
                {
                    if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k).gameObject.activeSelf)
                    {
                        level_factory.towers.GetChild(i).GetChild(j).GetChild(k).GetComponent<tower_controller>()
                            .AutoSaveInProgressStage(towerNum);
                        towerNum++;
                    }         
                }
            }
           
        }
        // The count is written after the loop, so it equals the number of indices handed out.
        PrefManager.SetPref(PrefManager.AutoSaveTowerNum, towerNum);
        
        //сохранение параметров игровых бонусов
        bonusMenu.AutoSaveValues();
    }
}

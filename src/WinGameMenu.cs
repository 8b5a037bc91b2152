/*
 * Win screen: on each enable it scores the level from lives kept and money balance, computes a
 * coin reward and stores progress through PrefManager. That progress covers experience, best
 * score, medals, unlocks and first-time flags for rewards, rating and offers. AnimateScore and
 * AnimateMoney then count the texts up to those values. CallChooseMenu waits briefly, may show a
 * video ad when more than one level is unlocked, and fades to the level-choice scene. IsShow is
 * set true on enable and never reset here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;

public class WinGameMenu : MonoBehaviour 
{
    public static bool IsShow;

    public TextMeshProUGUI scoreText;

    public TextMeshProUGUI moneyText;

    public TextMeshProUGUI playerRankText;

    public List<GameObject> rankImages;


    public float timeToTextAnimation;
    private int scores;
    private int money;

    public FadeController fade;

    private bool isClickContinue = false;

    void OnEnable()
    {
        // Reset on every showing so the continue button works again after a previous win.
        isClickContinue = false;

        // Time scale is set back to 1 because the coroutines here wait in scaled time.
        camera_controller.SetTimeScale(1);
        gameObject.SetActive(true);
        IsShow = true;

        // Progress is written to prefs before the GPSManager calls run.
        CountProgress();

        GPSManager.ReportScores();
        GPSManager.UnlockAchivements();
    }

    public void Restart()
    {
        StartCoroutine(fade.StartSwitch(SceneSwitcher.preloadSceneName));
    }

    public void AnimateMoney()
    {
        StartCoroutine(AnimateText(moneyText,money));
    }

    public void AnimateScore()
    {
        StartCoroutine(AnimateText(scoreText, scores));
    }

    /// <summary>
    /// Experience level goes up by one only when this level has no stored score yet, that is on its
    /// first win; the new value is shown and copied to MagazineController.
    /// </summary>
    private void CountProgress()
    {

        //опыт
        if(!PrefManager.HasPref(PrefManager.LevelScore, PreLoadSceneController.idLevel))
            PrefManager.SetPref(PrefManager.ExpirienceLevel, PrefManager.GetIntPref(PrefManager.ExpirienceLevel) + 1);

        playerRankText.text = PrefManager.GetIntPref(PrefManager.ExpirienceLevel).ToString();

        MagazineController.expirience = PrefManager.GetIntPref(PrefManager.ExpirienceLevel);

        // Share of lives kept, with bonus lives weighted 1.5: 15 lives from 20 starting and no
        // bonus gives 0.75.
        float resultLives = interface_controller.life / (interface_controller.startLife + 1.5f * interface_controller.earnLifeByBonus);
        // Earned over spent money; zero spending counts as one coin spent.
        float resultBalance = (float)interface_controller.totalMoney / Mathf.Max(1, interface_controller.spendMoney);
        // Score = lives² × balance × (4 − DIFFICULT) × 10000. For example, 0.75² × 1.2 × 3
        // (DIFFICULT 1) × 10000 = 20250, and DIFFICULT -1 multiplies by 5.
        scores = (int)(Mathf.Pow(resultLives,2) * Mathf.Pow(resultBalance,1) * (4 - GameParametrs.DIFFICULT) * 10000);
    



        float earnMoney = level_loader.needEarnMoney;
        // Stays 1 when DIFFICULT is outside -1..2, and no medal is recorded then.
        float koefMoney = 1;


        // Lower difficulty values are harder (-1 unreal, 2 easy): the factor divides the lives kept
        // below, so they earn more money, and they mark a higher medal for this level.
        switch (GameParametrs.DIFFICULT){
            case -1:
                 koefMoney = 0.7f;
                 PrefManager.SetPref(PrefManager.IsBrillLevel, PreLoadSceneController.idLevel,1);
                 break;
            case 0:
                 koefMoney = 0.8f; 
                 PrefManager.SetPref(PrefManager.IsGoldLevel, PreLoadSceneController.idLevel, 1);
                 break;
            case 1:
                 koefMoney = 0.9f; 
                 PrefManager.SetPref(PrefManager.IsSilverLevel, PreLoadSceneController.idLevel, 1);
                 break;
            case 2:
                 koefMoney = 1.1f;
                 PrefManager.SetPref(PrefManager.IsBronzeLevel, PreLoadSceneController.idLevel, 1);
                 break;
        }


        const float randomKoef = 0.25f;

        // Three quarters of needEarnMoney is scaled by the square root of (lives kept / koefMoney)
        // over full lives. With need 100, 20 full lives, 15 kept and koef 1: 75 / √(20 / 15) ≈
        // 64.95. With 0 lives the divisor is infinite and this part becomes 0.
        earnMoney = ((1 - randomKoef) * level_loader.needEarnMoney) / Mathf.Pow((interface_controller.startLife + 1.5f * interface_controller.earnLifeByBonus) / (interface_controller.life / koefMoney), 0.5f);

        // The guaranteed quarter and 0.5 are added before truncation, which rounds: 64.95 + 25.5
        // gives 90.
        money = (int)(earnMoney + (randomKoef * level_loader.needEarnMoney + 0.5f));
	


        // Replays pay less: a new best score keeps a third of the coins and overwrites the record,
        // and any other replay keeps a fifth. A first win pays in full and stores the first
        // record.
        if (PrefManager.HasPref(PrefManager.LevelScore, PreLoadSceneController.idLevel))
        {

            if(scores > PrefManager.GetIntPref(PrefManager.LevelScore, PreLoadSceneController.idLevel)){

                money /= 3;

                PrefManager.SetPref(PrefManager.LevelScore,            PreLoadSceneController.idLevel, scores);
                PrefManager.SetPref(PrefManager.StartLiveLevel,        PreLoadSceneController.idLevel, interface_controller.startLife + interface_controller.earnLifeByBonus);
                PrefManager.SetPref(PrefManager.EndLiveLevel,          PreLoadSceneController.idLevel, interface_controller.life);
            }else{
                money /= 5;
            }
        }

       
       else{
           // Two-argument SetPref stores this level's id as the UnlockLevel value, which
           // SwitchScene later compares against 1.
           PrefManager.SetPref(PrefManager.UnlockLevel,     PreLoadSceneController.idLevel);
           PrefManager.SetPref(PrefManager.LevelScore,      PreLoadSceneController.idLevel, scores);
           PrefManager.SetPref(PrefManager.StartLiveLevel,  PreLoadSceneController.idLevel, interface_controller.startLife + interface_controller.earnLifeByBonus);
           PrefManager.SetPref(PrefManager.EndLiveLevel,    PreLoadSceneController.idLevel, interface_controller.life);
       }

	
        // The reward is added to the stored MagazineMoney total.
        PrefManager.SetPref(PrefManager.MagazineMoney,      PrefManager.GetIntPref(PrefManager.MagazineMoney) + money);

        // Lives and difficulty are saved on every win, whatever the score.
        PrefManager.SetPref(PrefManager.LevelLifes,       PreLoadSceneController.idLevel, interface_controller.life);
        PrefManager.SetPref(PrefManager.LevelDiff,        PreLoadSceneController.idLevel, GameParametrs.DIFFICULT);

        // Keeping every starting and bonus life (life = startLife + earnLifeByBonus) on DIFFICULT
        // 0 unlocks unreal for this level; holding all four medals does the same.
        if (interface_controller.startLife == interface_controller.life - interface_controller.earnLifeByBonus && GameParametrs.DIFFICULT == 0){
            PrefManager.SetPref(PrefManager.UnlockLevelUnreal, PreLoadSceneController.idLevel, 1);
        }

        if(PrefManager.HasPref(PrefManager.IsBronzeLevel, PreLoadSceneController.idLevel) &&
            PrefManager.HasPref(PrefManager.IsSilverLevel, PreLoadSceneController.idLevel) &&
            PrefManager.HasPref(PrefManager.IsGoldLevel, PreLoadSceneController.idLevel) &&
            PrefManager.HasPref(PrefManager.IsBrillLevel, PreLoadSceneController.idLevel)){
                PrefManager.SetPref(PrefManager.UnlockLevelUnreal, PreLoadSceneController.idLevel, 1);
        }

       //Награды
        if (!PrefManager.HasPref(PrefManager.NumRewards) && PreLoadSceneController.idLevel == 6){
            // First win on level 6 starts the reward counter at 0 with a full timer, once only.
            PrefManager.SetPref(PrefManager.NumRewards, 0);
            PrefManager.SetPref(PrefManager.TimeRewards, RewardIcoController.timeToOneReward);
        }


        //Попросить отзыв

        if (PreLoadSceneController.idLevel > 4 && !PrefManager.HasPref(PrefManager.IsShowRate)){
             // After level 4 the rating prompt flag is created with 0, only if absent.
             PrefManager.SetPref(PrefManager.IsShowRate, 0);
        }


        //Предложение акции

        if (PreLoadSceneController.idLevel > 12 && !PrefManager.HasPref(PrefManager.SpecialOfferCount))
        {
            // After level 12 the offer counter starts at 10 with the offer off, only if absent.
            PrefManager.SetPref(PrefManager.SpecialOfferCount, 10);
            PrefManager.SetPref(PrefManager.SpecialOffer, 0);
        }

    }

    /// <summary>
    /// Raises the shown number from 0 to score over about timeToTextAnimation seconds, clamping at
    /// score so the equality check ends the loop; a score of 0 leaves the text unchanged.
    /// </summary>
    IEnumerator AnimateText(TextMeshProUGUI text, int score){
        float textScore = 0;
        while (textScore != score){
            textScore += Time.deltaTime / timeToTextAnimation * score;

            if (textScore > score)textScore = score;

            text.text = ((int)textScore).ToString();

            yield return new WaitForSeconds(Time.deltaTime);
        }   
    }

    public void CallChooseMenu()
    {
        // isClickContinue lets repeated clicks start only one switch, and nothing happens until
        // FadeController.isClose is true.
        if(!isClickContinue && FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);

            StartCoroutine(SwitchScene());

            isClickContinue = true;
        }
    }

    /// <summary>
    /// After a 0.1 second wait, the promo runs only when the stored UnlockLevel is above 1, and the
    /// loop polls each frame until isEndShowPromo is set.
    /// </summary>
    IEnumerator SwitchScene()
    {
        yield return new WaitForSeconds(0.1f);

        if (PrefManager.GetIntPref(PrefManager.UnlockLevel) > 1){
            ShowPromo();
            while (!isEndShowPromo){
                yield return new WaitForEndOfFrame();
            }
        }
      
        StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
    }

	/// <summary>
	/// Shared by ShowPromo, HandleShowResult and SwitchScene; it is cleared at promo start and set
	/// when the promo is over.
	/// </summary>
	bool isEndShowPromo = false;

    void ShowPromo()
    {
        PreLoadSceneController.isNeedShowPromo = false;

        isEndShowPromo = false;

        bool isSpecialOffer = false;

        // A stored SpecialOffer above 0 marks an active offer.
        if (PrefManager.HasPref(PrefManager.SpecialOffer) && PrefManager.GetIntPref(PrefManager.SpecialOffer) > 0)
        {
            isSpecialOffer = true;
        }

        // An active special offer suppresses the ad.
        if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady("video") && !isSpecialOffer)
        {
            ShowOptions options = new ShowOptions();
            // The ad result arrives in HandleShowResult, which ends the promo wait.
            options.resultCallback = HandleShowResult;
            Advertisement.Show("video", options);
        }
        else{
            // With no ad to show, the flag is set at once so SwitchScene's loop exits on its first
            // check.
            isEndShowPromo = true;
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // Each of the three results ends the wait, so the scene switch proceeds whether the ad
        // finished, was skipped or failed.
        switch (result)
        {
            case ShowResult.Finished:
                 isEndShowPromo = true;
                break;
            case ShowResult.Skipped:
                 isEndShowPromo = true;
                break;
            case ShowResult.Failed:
                    isEndShowPromo = true;
                break;
        }
    }

    
	
}

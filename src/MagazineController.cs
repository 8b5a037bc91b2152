/*
 * Holds the static money and experience totals that the other shop scripts read, mirrors them to
 * static labels and persists them in prefs. LoadParametrs must run before the static setters
 * because it binds those labels. It loads the totals or seeds them from the start values, starts
 * purchasing and counts visits toward the special offer. Update returns to the game while
 * experience is zero.
 */
using UnityEngine;
using TMPro;

public class MagazineController : MonoBehaviour
{
    public static int money;
    public static int expirience;

    public int startMoney;
    public int startXP;
    public static TextMeshProUGUI moneyText;
    public static TextMeshProUGUI expirienceText;
    public TextMeshProUGUI moneyTextUnStatic;
    public TextMeshProUGUI expirienceTexUnStatic;
    public FadeController fade;
    public Purchaser purchaser;
    public MagazineInfoPanelController_2 panelInfo;
    public MagazineSpecialOffer specialOffer;

    public void LoadParametrs()
    {
        // The static Refrash and Set methods dereference these labels, so they throw if called
        // before this assignment.
        moneyText = moneyTextUnStatic;
        expirienceText = expirienceTexUnStatic;

        if (PrefManager.HasPref((PrefManager.MagazineMoney)))
            money = PrefManager.GetIntPref(PrefManager.MagazineMoney);
        else
        {
            money = startMoney;
            PrefManager.SetPref(PrefManager.MagazineMoney, money);
        }

        if (PrefManager.HasPref(PrefManager.ExpirienceLevel))
            expirience = PrefManager.GetIntPref(PrefManager.ExpirienceLevel);
        else
        {
            expirience = startXP;
            PrefManager.SetPref(PrefManager.ExpirienceLevel, expirience);
        }
            

        // Deducting zero only refreshes the label and writes money back unchanged.
        SetMoneyText(0);
        SetExpirienceText();

        purchaser.InitializePurchasing();

        if (!PrefManager.HasPref(PrefManager.AdviceMagazineBuy))
        {
            PlayerPrefs.DeleteKey(PrefManager.AdviceMagazineCallUpdate);
        }

        CountSpecialOffer();
    }

    private void CountSpecialOffer()
    {
        // The counter advances only once its key exists, and nothing here creates it. Example: a
        // stored 9 becomes 10, which shows the offer and resets the counter to 0.
        if (PrefManager.HasPref(PrefManager.SpecialOfferCount))
        {
            PrefManager.SetPref(PrefManager.SpecialOfferCount, PrefManager.GetIntPref(PrefManager.SpecialOfferCount) + 1);
            if(PrefManager.GetIntPref(PrefManager.SpecialOfferCount) > 9)
            {
                specialOffer.Call(PrefManager.GetIntPref(PrefManager.SpecialOffer));
                PrefManager.SetPref(PrefManager.SpecialOfferCount, 0);
            }

        }
    }

    public static void RefrashMoneyAfterAD()
    {
        money = PrefManager.GetIntPref(PrefManager.MagazineMoney);
        moneyText.text = money.ToString();
    }

    public static void RefrashXpAfterAD()
    {
        expirience = PrefManager.GetIntPref(PrefManager.ExpirienceLevel);
        expirienceText.text = expirience.ToString();
    }

    public static bool SetMoneyText(int moneyBuy)
    {
        // A cost above the balance is refused with money unchanged, while an equal cost leaves 0.
        // Example: money 500 and cost 300 leaves 200. A negative cost adds money.
        if (moneyBuy > money)
            return false;

        money -= moneyBuy;
        moneyText.text = money.ToString();
        PrefManager.SetPref(PrefManager.MagazineMoney, money);
        return true;
    }

    public static void SetExpirienceText()
    {
        expirienceText.text = expirience.ToString() ;
        PrefManager.SetPref(PrefManager.ExpirienceLevel, expirience);
    }

    public void Play()
    {
        if (PrefManager.HasPref(PrefManager.AdviceMagazineBuy))
        {
            PrefManager.SetPref(PrefManager.AdviceMagazinePlay, 1);
            LoadGame();
        }      
    }

    public void LoadGame()
    {
        // The switch is started only while the fade is closed.
        if (FadeController.isClose)
        {
            fps_Controller.Activate(0.5f);
            if (PreLoadSceneController.idLevel == -1)
            {
                // The visit time is stored only when idLevel is -1, as local time formatted with
                // the current culture.
                System.DateTime d = System.DateTime.Now;
                PrefManager.SetPref(PrefManager.LastDateVisit, d.ToString());
            }
            StartCoroutine(fade.StartSwitch(SceneSwitcher.preloadSceneName));
        }
            
    }

    void Update()
    {
        // LoadGame is attempted every frame while experience is 0, so the switch starts as soon as
        // the fade is closed.
        if(expirience == 0)
        {
            LoadGame();
        }
        if(Input.GetMouseButtonDown(0))
            fps_Controller.Activate(0.1f);
    }
}

/*
 * Holds the HUD's run state in static fields, so it is shared with other classes and survives
 * scene reloads. The static setters store money, wave and life and write them to TextMeshPro
 * labels found lazily under "Interface Camera". Start restores spendMoney and earnLifeByBonus from
 * an autosave when AutoSaveIdLevel exists and otherwise zeroes them. It also resets the static
 * IsShow flags of the overlay menus and loads the bonus parameters. Update opens the pause menu on
 * Escape when no overlay is showing, and it switches on the tower-placement hint once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Advertisements;

public class interface_controller : MonoBehaviour
{
    public static int money;
    public static int wave;
    public static int life;
    public static int startLife;
    public static int earnLifeByBonus;
    public static int maxWave;
    public static int spendMoney;
    public static int totalMoney; //общее колво денег, которое было на уровне за все попытки
    
    public static TextMeshProUGUI moneyText;
    public static TextMeshProUGUI lifeText;
    public static TextMeshProUGUI waveText;
    public GameObject menu;
    public GameBonusMenuController bonusMenu;

    private bool showLesson;
    public GameObject handAdviceSetupTower;
    
    void Start()
    {
        // LoseGameMenu.Restart deletes this key, so a restart begins with zero spending and zero
        // bonus life.
        if (!PrefManager.HasPref(PrefManager.AutoSaveIdLevel))
        {
            spendMoney = 0; //затрачено денег
            earnLifeByBonus = 0; //заработано благодаря бонусам
        }
        else
        {
            spendMoney = PrefManager.GetIntPref(PrefManager.AutoSaveSpendMoney);
            earnLifeByBonus = PrefManager.GetIntPref(PrefManager.AutoSaveEarnLifeByBonus);
        }

        // Static flags keep their values across scene loads, so they are cleared here. Otherwise
        // an overlay that was open at the time could block Escape in the new scene.
        WinGameMenu.IsShow = false;
        LoseGameMenu.IsShow = false;
        game_menu_interface.isShow = false;
        GameBonusMenuController.IsShow = false;
        
        bonusMenu.LoadParametrs();
        showLesson = false;
    }
    
    /// <summary>
    /// Only decreases are added to spendMoney. For example, going from 100 to 70 adds 30, while a
    /// rise from 70 to 120 adds nothing.
    /// </summary>
    public static void setMoney(int money)
    {
        try
        {
            //т к интерфейс скрипт статический, то переменные moneyText, lifeText и waveText обнуляются как только рестартать сцену
            //поэтому ищем их, если они ещё не найдены
            if (moneyText == null)
            {
                GameObject o = GameObject.Find("Interface Camera");
                if (o != null)
                {
                    Transform t = o.transform.Find("Canvas/Panel_up/Stats_bg/Money/Num");
                   if (t != null)
                   {
                       // Even if the label path is missing, the value is still stored and only the
                       // display is skipped.
                       moneyText = GameObject.Find("Interface Camera").transform.Find("Canvas").Find("Panel_up").Find("Stats_bg").Find("Money").Find("Num").GetComponent<TextMeshProUGUI>();     
                   }
                }
                
            }
            
            //вычисляем кол-во потраченых денег, чтобы отобразить на экран победы
            if (money < interface_controller.money)
            {
                spendMoney += interface_controller.money - money;
            }
            
            interface_controller.money = money;
            if (moneyText != null)
            {
                interface_controller.moneyText.text = money.ToString();    
            }
        }
        catch (System.Exception)
        {
            // The value is logged and the exception is rethrown, so the caller still sees the
            // failure.
            Debug.Log(money);
            throw;
        }
    }

    public static void setWave(int wave)
    {
        if (waveText == null)
        {
            // Unlike setMoney, this assumes "Interface Camera" and the label path exist.
            waveText = GameObject.Find("Interface Camera").transform.Find("Canvas").Find("Panel_up").Find("Stats_bg").Find("Wave").Find("Num").GetComponent<TextMeshProUGUI>();
        }
        interface_controller.wave = wave;
        // The label is shown as "wave/max". For example, wave 3 with maxWave 10 displays "3/10".
        interface_controller.waveText.text = wave.ToString() + "/" + maxWave;
    }

    /// <summary>
    /// This setter takes no argument and displays the current static life, so callers must update
    /// life before calling it.
    /// </summary>
    public static void setLife()
    {
        if (lifeText == null)
        {
            lifeText = GameObject.Find("Interface Camera").transform.Find("Canvas").Find("Panel_up").Find("Stats_bg").Find("Life").Find("Num").GetComponent<TextMeshProUGUI>();
        }

        if (lifeText != null)
        {
            interface_controller.lifeText.text = life.ToString();    
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        // The pause menu only opens once the AdviceGameStartGame pref exists and none of the win,
        // lose or bonus overlays is shown.
        if (Input.GetKeyDown(KeyCode.Escape) 
            && !WinGameMenu.IsShow 
            && !LoseGameMenu.IsShow 
            && !GameBonusMenuController.IsShow
            && PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            menu.SetActive(true);
        }
        
        // showLesson limits this to one activation per Start. If the hint is hidden later, it is
        // not shown again.
        if (!showLesson && handAdviceSetupTower != null)
        {
            handAdviceSetupTower.SetActive(true);
            showLesson = true;
        }
    }
}

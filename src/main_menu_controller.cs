/*
 * Drives the main menu. On Start it makes sure a TotalMoney preference exists and initialises the
 * settings panel. It opens or closes the settings, cloud and authors panels by setting bool
 * parameters on the parent animator. Escape exits the app only while this RectTransform is still
 * at the local position recorded in Start.
 */
using Ru.Bralafen.G2048.Tween;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class main_menu_controller : MonoBehaviour
{
    public FadeController fade;
    private Vector3 startPosition;
    
    public settings_menu_controller settings;

    void Start()
    {
        Debug.Log("callSettingsMenu");
        // Seeding TotalMoney with 0 on first launch means later reads always find the key.
        if (!PrefManager.HasPref(PrefManager.TotalMoney))
            PrefManager.SetPref(PrefManager.TotalMoney, 0);
        
        startPosition = GetComponent<RectTransform>().localPosition;
        settings.Init();
    }

    public void continueGame()
    {
        // The scene switch starts only while the static FadeController.isClose flag is true;
        // otherwise the press is ignored.
        if (FadeController.isClose)
        {
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }
    
    public void callSettingsMenu()
    {
        Debug.Log("callSettingsMenu");
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowSettings", true);
    }
    
    public void callCloudMenu()
    {
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowCloud", true);
    }

    public void backFromCloudMenu()
    {
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowCloud", false);
    }

    public void callAuthorsMenu()
    {
        Debug.Log("callAuthorsMenu");
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowAuthors", true);
    }
    
    public void ShowLeaderboardUI()
    {
        Debug.Log("ShowLeaderboardUI");
        // The leaderboard opens only when GPSManager.ISAUTHENTICATE is set, which LoadGame does
        // during startup.
        if (GPSManager.ISAUTHENTICATE)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void OtherGames()
    {
        Application.OpenURL("http://apps.vk.com/rush_royale/apps");
    }

    public void ExitApp()
    {
        // Quitting is delegated to a static method on an Android Java class.
        AndroidJavaObject javaClass = new AndroidJavaObject("com.solsania.tankekuaipao.vivo.MainActivity");
        javaClass.CallStatic("quit");
    }

    void Update()
    {
        // Comparing against startPosition stops Escape from quitting while the menu has moved away
        // from its starting position.
        if (Input.GetKeyUp(KeyCode.Escape) && GetComponent<RectTransform>().localPosition == startPosition)
        {
            ExitApp();
        }
    }
}

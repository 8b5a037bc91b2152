/*
 * Runs on the startup scene to prepare the app and then hand off to the main menu. Start is a
 * coroutine with a fixed sequence. It calls a static method on an Android Java class, restores
 * audio flags from saved preferences and sets screen, gyro and quality options. It then shows the
 * title, waits 0.5 s, starts Social authentication, waits 1.5 s more and begins the fade to the
 * main menu scene. GPSManager.ISAUTHENTICATE is the shared flag the main menu checks before
 * opening the leaderboard.
 */
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Ru.Bralafen.G2048.Tween;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGame : MonoBehaviour
{
    public FadeController fade;
    public GameObject title;

    private void InitGps()
    {
        Debug.Log("GPSManager.ISAUTHENTICATE = false;");
        GPSManager.ISAUTHENTICATE = true;
        Debug.Log("PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());");
        Debug.Log("PlayGamesPlatform.Activate();");
        Social.localUser.Authenticate((bool success) => {
            GPSManager.ISAUTHENTICATE = true;
        });
    }

    private IEnumerator Start()
    {
        AndroidJavaObject javaClass = new AndroidJavaObject("com.solsania.tankekuaipao.vivo.MainActivity");
        javaClass.CallStatic("chaping");
        LoadAudioParam();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.gyro.enabled = false;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        
        title.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        InitGps();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(fade.StartSwitch(SceneSwitcher.mainMenuSceneName));
    }
    
    private void LoadAudioParam()
    {
        // A missing key leaves GameParametrs.ISSOUND at whatever value it already holds. A stored
        // 0 turns it off and any other number turns it on; the effect flag below follows the same
        // rule.
        if (PrefManager.HasPref(PrefManager.SoundMusic))
        {
            bool isSoundMusic = true;
            if (PrefManager.GetIntPref(PrefManager.SoundMusic) == 0)
                isSoundMusic = false;
            GameParametrs.ISSOUND = isSoundMusic;
        }

        if (PrefManager.HasPref(PrefManager.SoundEffect))
        {
            bool isSoundEffect = true;
            if (PrefManager.GetIntPref(PrefManager.SoundEffect) == 0)
                isSoundEffect = false;
            GameParametrs.ISEFFECT = isSoundEffect;
        }
    }
}

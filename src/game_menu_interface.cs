/*
 * Pause menu. Enabling it sets isShow, stops play, hides the game interface and syncs the sound
 * and effect toggles. Disabling it restarts play only if play was running when the menu opened.
 * Its buttons resume, restart or exit through the fade controller, and they toggle music and
 * effects, storing each choice in preferences.
 */
using UnityEngine;

public class game_menu_interface : MonoBehaviour
{

    /// <summary>
    /// Read by other controls, such as the gun buttons, to ignore input while the menu is open.
    /// </summary>
    public static bool isShow;

    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject effectOn;
    public GameObject effectOff;
    public FadeController fade;
    public Animator gameInterface;
    private bool isStopUndoCallMenu = false;

    void OnEnable()
    {
        isShow = true;
        // Records whether play was already stopped when the menu opened, so closing the menu does
        // not start a game that was paused for another reason.
        if (GameParametrs.ISPLAY)
        {
            isStopUndoCallMenu = false;
        }
        else
        {
            isStopUndoCallMenu = true;
        }
        GameParametrs.ISPLAY = false;
        gameInterface.SetBool("show", false);
        if (!GameParametrs.ISSOUND)
        {
            soundOff.SetActive(true);
            soundOn.SetActive(false);
        }
        else
        {
            soundOff.SetActive(false);
            soundOn.SetActive(true);
        }
        if (!GameParametrs.ISEFFECT)
        {
            effectOff.SetActive(true);
            effectOn.SetActive(false);
        }
        else
        {
            effectOff.SetActive(false);
            effectOn.SetActive(true);
        }
    }

    void OnDisable()
    {
        isShow = false;
        if (!isStopUndoCallMenu)
        {
            GameParametrs.ISPLAY = true;
        }
        else
        {
            GameParametrs.ISPLAY = false;
        }
        gameInterface.SetBool("show", true);
    }

    public void resumeGame()
    {
        // Creates the Android activity class through JNI and calls its static "chaping" method,
        // then hides the menu, which runs OnDisable and restores play.
        AndroidJavaObject jo = new AndroidJavaObject("com.solsania.tankekuaipao.vivo.MainActivity");
        jo.CallStatic("chaping");
        gameObject.SetActive(false);
    }

    public void restartGame()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.solsania.tankekuaipao.vivo.MainActivity");
        jo.CallStatic("chaping");
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            // Restart goes to the magazine scene once UnlockLevel exists, otherwise to the preload
            // scene.
            if (PrefManager.HasPref(PrefManager.UnlockLevel))
            {
                StartCoroutine(fade.StartSwitch(SceneSwitcher.magazineSceneName));
            }
            else
            {
                StartCoroutine(fade.StartSwitch(SceneSwitcher.preloadSceneName));
            }
        }
    }

    public void exitGame()
    {
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }

    public void muteMusic()
    {
        // Looked up by name on each click, and it may be absent, hence the null checks below.
        GameObject soundTrack = GameObject.Find("Sound Track");
        if (GameParametrs.ISSOUND)
        {
            soundOff.SetActive(true);
            soundOn.SetActive(false);
            GameParametrs.ISSOUND = false;
            PrefManager.SetPref(PrefManager.SoundMusic, 0);
            if (soundTrack != null)
            {
                soundTrack.GetComponent<AudioSource>().enabled = false;
            }
        }
        else
        {
            // Turning music back on shows the on toggle, stores 1 and re-enables the track's
            // AudioSource.
            if (!GameParametrs.ISSOUND)
            {
                soundOff.SetActive(false);
                soundOn.SetActive(true);
                GameParametrs.ISSOUND = true;
                PrefManager.SetPref(PrefManager.SoundMusic, 1);
                if (soundTrack != null)
                {
                    soundTrack.GetComponent<AudioSource>().enabled = true;
                }
            }
        }
    }

    public void muteEffect()
    {
        if (GameParametrs.ISEFFECT)
        {
            effectOff.SetActive(true);
            effectOn.SetActive(false);
            GameParametrs.ISEFFECT = false;
            // The effect setting is stored as 0 or 1 under SoundEffect.
            PrefManager.SetPref(PrefManager.SoundEffect, 0);
        }
        else
        {
            if (!GameParametrs.ISEFFECT)
            {
                effectOff.SetActive(false);
                effectOn.SetActive(true);
                GameParametrs.ISEFFECT = true;
                PrefManager.SetPref(PrefManager.SoundEffect, 1);
            }
        }
    }


}

/*
 * Keeps the settings panel's sound and effect icons in step with the GameParametrs flags and saved
 * preferences. Init is called from the main menu's Start. It only switches icons to their off
 * state, leaving the scene's default for on, and enables the music AudioSource when music is on.
 * Toggling writes 1 or 0 to preferences so LoadGame restores them at the next launch. The language
 * panel is shown or hidden through its animator's show bool, and ButtonLanguage acts only while
 * the settings canvas is open.
 */
using Ru.Bralafen.G2048.Tween;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class settings_menu_controller : MonoBehaviour
{
    public Image sound;
    public Image effect;
    public Image sound_off;
    public Image effect_off;
    public Animator canvas;
    public Animator languagePanel;

    public void Init()
    {
        if (!GameParametrs.ISSOUND)
        {
            sound.gameObject.SetActive(false);
            sound_off.gameObject.SetActive(true);
        }
        else
        {
            // GameObject.Find returns null when no active object named "Sound Track" exists. The
            // null check keeps Init from throwing in such scenes.
            GameObject st = GameObject.Find("Sound Track");
            if (st != null)
            {
                st.GetComponent<AudioSource>().enabled = true;
            }
        }
            

        if (!GameParametrs.ISEFFECT)
        {
            effect.gameObject.SetActive(false);
            effect_off.gameObject.SetActive(true);
        }
            
    }

    public void ButtonLanguage()
    {
        if (canvas.GetBool("ShowSettings"))
        {
            if (languagePanel.GetBool("show"))
            {
                ShowLanguage(false);
            }
            else
            {
                // The panel object is activated before its animator is told to show, since an
                // Animator on an inactive object does not run.
                languagePanel.gameObject.SetActive(true);
                ShowLanguage(true);
            }
        }
    }

    private void ShowLanguage(bool show)
    {
        fps_Controller.Activate(1);
        languagePanel.SetBool("show", show);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && canvas.GetBool("ShowSettings"))
        {
            backToMainMenu();
        }
    }

    public void backToMainMenu()
    {
        fps_Controller.Activate(1.667f);
        transform.parent.GetComponent<Animator>().SetBool("ShowSettings", false);
        // Leaving settings also hides the language panel, so it starts closed the next time
        // settings opens.
        ShowLanguage(false);
    }

    /// <summary>
    /// Stores 1 or 0 under SoundMusic, which LoadAudioParam reads at startup. As in Init, the
    /// music track is switched only if an object named "Sound Track" exists.
    /// </summary>
    public void muteMusic()
    {
        GameObject st = GameObject.Find("Sound Track");
        if (GameParametrs.ISSOUND)
        {
            sound.gameObject.SetActive(false);
            sound_off.gameObject.SetActive(true);
            GameParametrs.ISSOUND = false;
            PrefManager.SetPref(PrefManager.SoundMusic, 0);
            if (st != null)
            {
                st.GetComponent<AudioSource>().enabled = false;
            }
        }
        else if (!GameParametrs.ISSOUND)
        {
            sound.gameObject.SetActive(true);
            sound_off.gameObject.SetActive(false);
            GameParametrs.ISSOUND = true;
            PrefManager.SetPref(PrefManager.SoundMusic, 1);
            if (st != null)
            {
                st.GetComponent<AudioSource>().enabled = true;
            }
        }
    }

    public void muteEffect()
    {
        // Unlike muteMusic, this changes only the icon, the flag and the preference; no audio
        // source is touched here.
        if (GameParametrs.ISEFFECT)
        {
            effect.gameObject.SetActive(false);
            effect_off.gameObject.SetActive(true);
            GameParametrs.ISEFFECT = false;
            PrefManager.SetPref(PrefManager.SoundEffect, 0);
        }
        else if (!GameParametrs.ISEFFECT)
        {
            effect.gameObject.SetActive(true);
            effect_off.gameObject.SetActive(false);
            GameParametrs.ISEFFECT = true;
            PrefManager.SetPref(PrefManager.SoundEffect, 1);
        }
    }
}

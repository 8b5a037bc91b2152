/*
 * Shows the enabled or disabled look depending on whether an autosave level preference exists, and
 * loads the autosave by fading to the preload scene.
 */
using TMPro;
using UnityEngine;

public class AutoSaveButtonController : MonoBehaviour
{

    public FadeController fade;
    public bool isRegres;
    public GameObject activeState;
    public GameObject disableState;

    private void OnEnable()
    {
        if (!PrefManager.HasPref(PrefManager.AutoSaveIdLevel))
        {
            disableState.SetActive(true);
            activeState.SetActive(false);
        }
        else
        {
            disableState.SetActive(false);
            activeState.SetActive(true);
        }
    }

    public void LoadAutoSave()
    {
        // Only acts while the fade reports closed, and time scale is reset to 1 first so the next
        // scene does not keep a paused or scaled clock.
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.preloadSceneName));
        }
    }
}

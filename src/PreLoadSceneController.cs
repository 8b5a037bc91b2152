/*
 * Loading screen that loads the level numbered by the static idLevel, so idLevel must be set
 * before this scene starts. Once more than one level is unlocked, a video ad is tried on alternate
 * loads. The static flag isNeedShowPromo flips each time that check runs, whether or not an ad
 * actually plays. ShowPromo hands control back through isEndShowPromo, which is set either at once
 * or by the ad result callback. The scene then loads in the background while a percent label and a
 * fill bar track its progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using TMPro;

public class PreLoadSceneController : MonoBehaviour {
    /// <summary>
    /// Static, so the value survives scene loads and carries the alternation from one load to the
    /// next.
    /// </summary>
    public static bool isNeedShowPromo = false;

    public AsyncOperation gameScene;
    public static int idLevel;

    public TextMeshProUGUI text;

    public FadeController fade;
    public Image fillImage;

    bool isEndShowPromo = false;

    IEnumerator Start() {
        text.text = string.Format("{0:N0}%", 0);

        yield return new WaitForSeconds(0.3f);
        
        if(PrefManager.GetIntPref(PrefManager.UnlockLevel) > 1) {
            if(isNeedShowPromo) {
                ShowPromo();

                while(!isEndShowPromo) {
                    yield return new WaitForEndOfFrame();
                }
            }

            if(isNeedShowPromo) {
                isNeedShowPromo = false;
            } else {
                isNeedShowPromo = true;
            }
        }

        // The scene name is the number followed by "_level", so idLevel 3 loads "3_level".
        gameScene = SceneManager.LoadSceneAsync(idLevel + "_level");
        gameScene.allowSceneActivation = false;

        while(!gameScene.isDone) {
            // While activation is held back, Unity stops progress at 0.9. Dividing by 0.9 maps it
            // to 0–1, so progress 0.45 gives a half-filled bar and 50%.
            fillImage.fillAmount = gameScene.progress / 0.9f;
            text.text = string.Format("{0:N0}%", (gameScene.progress / 0.9f)*100);

            if(gameScene.progress >= 0.9f) {
                text.text = string.Format("{0:N0}%", 100);

                // Waiting one more frame lets the 100% label draw before the scene is allowed to
                // switch.
                yield return new WaitForEndOfFrame();
                gameScene.allowSceneActivation = true;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void ShowPromo() {
        isEndShowPromo = false;
        bool haveSpecOffer = false;
        // A stored positive SpecialOffer value suppresses the ad, as does an ad system that is
        // unsupported, uninitialised or not ready.
        if(PrefManager.HasPref(PrefManager.SpecialOffer) && PrefManager.GetIntPref(PrefManager.SpecialOffer) > 0) {
            haveSpecOffer = true;
        }

        if(Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady("video") && !haveSpecOffer) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("video", options);
        } else {
            isEndShowPromo = true;
        }
    }

    /// <summary>
    /// Failed, skipped and finished results all end the wait in Start. Any other result leaves it
    /// waiting.
    /// </summary>
    private void HandleShowResult(ShowResult result) {
        switch(result) {
            case ShowResult.Failed:
                isEndShowPromo = true;
                break;
            case ShowResult.Skipped:
                isEndShowPromo = true;
                break;
            case ShowResult.Finished:
                isEndShowPromo = true;
                break;
        }
    }
}

/*
 * Holds the game's scene names and two static loaders. One switches scenes at once; the other is a
 * coroutine that loads a level scene by a name built from its number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour {

    public static string startSceneName = "first_scene";
    public static string mainMenuSceneName = "main_menu";
    public static string chooseSceneName = "choose_level_menu";
    public static string magazineSceneName = "magazine";
    public static string preloadSceneName = "pre_load_game";
    public static string levelSceneName = "_level";

    public static void LoadScene(string scene) {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Must be run with StartCoroutine. The number is prefixed, so arg 4 with levelSceneName gives
    /// "4_level", the same form PreLoadSceneController builds.
    /// </summary>
    public static IEnumerator LoadScene(string scene, int arg) {
        yield return SceneManager.LoadSceneAsync(arg + scene);
    }
}

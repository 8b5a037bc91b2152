/*
 * Loads a level scene by index asynchronously. For idLevel 3 it loads the scene named "3_level"
 * and stores 3 in PreLoadSceneController.idLevel before the coroutine waits on the load.
 */
using UnityEngine;
using System.Collections;

public class choose_level_controller : MonoBehaviour {
    public void chooseLevel(int idLevel)
    {
        StartCoroutine(loadLevel(idLevel));
    }
    IEnumerator loadLevel(int idLevel)
    {
        var adv = Application.LoadLevelAsync(idLevel + "_level");
        PreLoadSceneController.idLevel = idLevel;
        yield return adv;
    }
}

/*
 * Handles in-game HUD buttons for pause, play, speed toggle, starting enemy lines and opening the
 * in-game menu. Every button except startLines does nothing until the AdviceGameStartGame
 * preference exists. startLines writes that key, and startLines itself needs
 * AdviceGameTowerUpdate, so the buttons unlock in sequence.
 */
using UnityEngine;

public class game_interface : MonoBehaviour {
    public GameObject play;
    public GameObject stop;
    public GameObject acceleration_on;
    public GameObject acceleration_off;
    public GameObject game_menu;
    public GameObject road;

    public void pauseGame()
    {
        if (PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            play.SetActive(true);
            stop.SetActive(false);
            GameParametrs.ISPLAY = false;
        }
    }
    public void playGame()
    {
        if (PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            play.SetActive(false);
            stop.SetActive(true);
            GameParametrs.ISPLAY = true;
        }
    }
    public void acselGame()
    {
        if (PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            // The speed toggle uses the visible icon as its state. While acceleration_off is
            // shown, a press sets time scale 2 and swaps the icons; otherwise it returns the scale
            // to 1.
            if (acceleration_off.activeSelf)
            {
                acceleration_on.SetActive(true);
                acceleration_off.SetActive(false);
                camera_controller.SetTimeScale(2);
            }
            else
            {
                acceleration_on.SetActive(false);
                acceleration_off.SetActive(true);
                camera_controller.SetTimeScale(1);
            }
        }
    }
    public void startLines()
    {
        if (PrefManager.HasPref(PrefManager.AdviceGameTowerUpdate))
        {
            road.GetComponent<road_controller>().StartLine();
            PrefManager.SetPref(PrefManager.AdviceGameStartGame, 1);
        }
            
    }
    public void callMenu()
    {
        if (PrefManager.HasPref(PrefManager.AdviceGameStartGame))
        {
            game_menu_interface.isShow = true;
            game_menu.SetActive(true);
        }
    }
}

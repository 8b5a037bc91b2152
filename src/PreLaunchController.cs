/*
 * After half a second, starts exactly one of the assigned controllers. They are tried in order:
 * menu, scene chooser, magazine, game interface, and the first non-null one wins.
 */
using UnityEngine;

public class PreLaunchController : MonoBehaviour {
	private bool doIt = false;
	public main_menu_controller menuController;
	public ChooseSceneController chooseController;
	public MagazineController magazineController;
	public game_interface gameInterface;
	private float time = 0.5f;

	void Update () {
		if (doIt == false) {
			time -= Time.deltaTime;
			if (time < 0) {
				// Set before dispatching so the countdown and call never repeat on later frames.
				doIt = true;
				if (menuController != null) {
					menuController.continueGame();
				}
				else {
					if (chooseController != null) {
						chooseController.Play();
					}
					else {
						if (magazineController != null) {
							magazineController.LoadGame();
						}
						else {
							if (gameInterface != null) {
								gameInterface.startLines();
							}
						}
					}
				}
			}
		}
	}
}

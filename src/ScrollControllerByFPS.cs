/*
 * Forwards to fps_Controller.Activate with a fixed 0.1 argument each time Call runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollControllerByFPS : MonoBehaviour {

	public void Call() {
		fps_Controller.Activate (0.1f);
	}
}

/*
 * Shows the rating prompt only when the IsShowRate preference exists and is not 1. Either button
 * sets it to 1, so the prompt stays hidden afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatePanelController : MonoBehaviour {
	void Start () {
		if (PrefManager.HasPref (PrefManager.IsShowRate)) {
			if (PrefManager.GetIntPref (PrefManager.IsShowRate) == 1) {
				gameObject.SetActive (false);
			}
		}
		else {
			gameObject.SetActive (false);
		}
	}

	public void Rate() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.MainActivity.tdFinal");
		PrefManager.SetPref (PrefManager.IsShowRate, 1);
		// Rate hides the panel at once, while NoRate animates it out.
		gameObject.SetActive (false);
	}

	public void NoRate() {
		PrefManager.SetPref (PrefManager.IsShowRate, 1);
		GetComponent<Animator>().SetBool("show", false);
	}
}

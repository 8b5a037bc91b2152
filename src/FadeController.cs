/*
 * Plays a fade on scene entry and exit, can start background music, and holds back scene loading
 * until the closing fade reports that it is done. StartSwitch sets the shared static isClose to
 * false, raises the Animator's Close flag and checks once per frame until Ok sets isClose back to
 * true, then loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeController : MonoBehaviour {
	private Animator fade;
	private Animator audioAnimator;
	/// <summary>
	/// Static, so every instance shares it; Start also resets it to true.
	/// </summary>
	public static bool isClose;
	public bool playMusic;
	public int saveFps = -1;
	public float timeAnimate;

	private void Start() {
		fps_Controller.SetSaveFps (saveFps);
		fps_Controller.Activate (timeAnimate);
		
		fade = GetComponent<Animator> ();
		isClose = true;
		if (playMusic) {
			GameObject go = GameObject.Find ("Sound Track");
			if (go != null) {
				audioAnimator = go.GetComponent<Animator> ();
				audioAnimator.SetBool ("Play", true);
				// Swaps and restarts the track only when the first AudioContainer clip differs, so
				// a matching clip that is already playing is not restarted.
				if (go.GetComponent<AudioSource>().clip != GetComponent<AudioContainer>().audio[0]) {
					go.GetComponent<AudioSource>().clip = GetComponent<AudioContainer>().audio[0];
					go.GetComponent<AudioSource>().Play();
				}
			}
		}
	}

	public void Ok() {
		isClose = true;
	}

	public IEnumerator StartSwitch(string scene) {
		fps_Controller.Activate (timeAnimate);
		isClose = false;
		fade.SetBool ("Close", true);
		if (audioAnimator != null) {
			audioAnimator.SetBool ("Play", false);
		}
		// If Ok is never called, this loop keeps waiting and the scene is not loaded.
		while (!isClose) {
			yield return new WaitForEndOfFrame ();
		}
		SceneSwitcher.LoadScene (scene);
	}

	/// <summary>
	/// Same sequence, but arg is passed on to SceneSwitcher.LoadScene.
	/// </summary>
	public IEnumerator StartSwitch(string scene, int arg) {
		fps_Controller.Activate (timeAnimate);
		isClose = false;
		fade.SetBool ("Close", true);
		if (audioAnimator != null) {
			audioAnimator.SetBool ("Play", false);
		}
		while (!isClose) {
			yield return new WaitForEndOfFrame ();
		}
		SceneSwitcher.LoadScene (scene, arg);
	}

	public void Close() {
		if (audioAnimator != null) {
			audioAnimator.SetBool ("Play", false);
		}
	}
}

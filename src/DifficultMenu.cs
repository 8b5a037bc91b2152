/*
 * Drives a four-option difficulty picker and keeps the choice in the static
 * GameParametrs.DIFFICULT and in prefs. The codes are 2 easy, 1 normal, 0 hard and -1 unreal. Each
 * option has a plain image and a chosen (_ch) image, and the press handlers activate one of each
 * pair. Each handler sets the code, swaps the pairs and saves the code. The unreal option also has
 * a lock image, and its activeSelf state, set by IsUnrealUnlock, tells the other handlers whether
 * they may touch the unreal pair.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DifficultMenu : MonoBehaviour {

	public Image easy;
	public Image norm;
	public Image hard;
	public Image unreal;

	public Image easy_ch;
	public Image norm_ch;
	public Image hard_ch;
	public Image unreal_ch;
	public Image unreal_lock;

	// Use this for initialization
	void Start () {

		// Falls back to normal (1) when nothing is saved. Only codes 0 to 2 are shown here; a
		// saved -1 is left for IsUnrealUnlock to display or replace.
		if (PrefManager.HasPref (PrefManager.Difficult)) {
			GameParametrs.DIFFICULT = PrefManager.GetIntPref (PrefManager.Difficult);
		} else {
			GameParametrs.DIFFICULT = 1;
		}

		if (GameParametrs.DIFFICULT == 0) {
			hard_ch.gameObject.SetActive (true);
			hard.gameObject.SetActive (false);
		}
		if (GameParametrs.DIFFICULT == 1) {
			norm_ch.gameObject.SetActive (true);
			norm.gameObject.SetActive (false);
		}
		if (GameParametrs.DIFFICULT == 2) {
			easy_ch.gameObject.SetActive (true);
			easy.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Checked per level: when that level's unreal unlock pref exists, the plain or chosen unreal
	/// image is shown to match the current code; when it is missing, the lock is shown and a
	/// current unreal choice is downgraded to hard through onHardPress, which also saves 0.
	/// </summary>
	public void IsUnrealUnlock(int idLevel) {
		if (PrefManager.HasPref (PrefManager.UnlockLevelUnreal, idLevel)) {
			unreal_lock.gameObject.SetActive (false);
			unreal_ch.gameObject.SetActive (false);
			unreal.gameObject.SetActive (true);

			if (GameParametrs.DIFFICULT == -1) {
				unreal_ch.gameObject.SetActive (true);
				unreal.gameObject.SetActive (false);
			}

		} else {
			unreal_lock.gameObject.SetActive (true);
			unreal_ch.gameObject.SetActive (false);
			unreal.gameObject.SetActive (false);
			if (GameParametrs.DIFFICULT == -1) {
				onHardPress ();
			}
		}
	}


	public void onEasyPress() {
		GameParametrs.DIFFICULT = 2;
		easy_ch.gameObject.SetActive (true);
		easy.gameObject.SetActive (false);
		norm_ch.gameObject.SetActive (false);
		norm.gameObject.SetActive (true);
		hard_ch.gameObject.SetActive (false);
		hard.gameObject.SetActive (true);

		// Skipped while the lock is active, so a locked unreal option stays hidden behind its
		// lock.
		if (!unreal_lock.gameObject.activeSelf) {
			unreal_ch.gameObject.SetActive (false);
			unreal.gameObject.SetActive (true);
		}

		PrefManager.SetPref (PrefManager.Difficult, 2);

	}

	public void onNormPress() {
		GameParametrs.DIFFICULT = 1;
		easy_ch.gameObject.SetActive (false);
		easy.gameObject.SetActive (true);
		norm_ch.gameObject.SetActive (true);
		norm.gameObject.SetActive (false);
		hard_ch.gameObject.SetActive (false);
		hard.gameObject.SetActive (true);

		if (!unreal_lock.gameObject.activeSelf) {
			unreal_ch.gameObject.SetActive (false);
			unreal.gameObject.SetActive (true);
		}

		PrefManager.SetPref (PrefManager.Difficult, 1);
	}

	public void onHardPress() {
		GameParametrs.DIFFICULT = 0;
		easy_ch.gameObject.SetActive (false);
		easy.gameObject.SetActive (true);
		norm_ch.gameObject.SetActive (false);
		norm.gameObject.SetActive (true);
		hard_ch.gameObject.SetActive (true);
		hard.gameObject.SetActive (false);

		if (!unreal_lock.gameObject.activeSelf) {
			unreal_ch.gameObject.SetActive (false);
			unreal.gameObject.SetActive (true);
		}

		PrefManager.SetPref (PrefManager.Difficult, 0);
	}

	public void onUnrealPress() {
		// Unlike the other handlers, this one switches the unreal pair without checking
		// unreal_lock.
		GameParametrs.DIFFICULT = -1;
		easy_ch.gameObject.SetActive (false);
		easy.gameObject.SetActive (true);
		norm_ch.gameObject.SetActive (false);
		norm.gameObject.SetActive (true);
		hard_ch.gameObject.SetActive (false);
		hard.gameObject.SetActive (true);

		unreal_ch.gameObject.SetActive (true);
		unreal.gameObject.SetActive (false);

		PrefManager.SetPref (PrefManager.Difficult, -1);
	}





}

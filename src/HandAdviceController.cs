/*
 * Shows a hint until a preference keyed by the hint's name exists, then activates the follow-up
 * objects, hides the listed objects and deactivates itself. Start does this at once if the
 * preference is already stored. Otherwise Update polls for the preference every sixth frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandAdviceController : MonoBehaviour {
	public AdviceName adviceName;
	private int countToUpdate;
	private int countToUpdate0 = 5;
    public List<GameObject> nextAdvice;
    public List<GameObject> disableObject;
    public List<GameObject> disableObjectUndoShow;

    void Start () {
		// Starting at countToUpdate0 makes the first Update run the check. After it the counter
		// reaches 6, is reset to 0, and the check recurs every sixth frame.
		countToUpdate = countToUpdate0;
		if (PrefManager.HasPref(adviceName.ToString())) {
			for (int i = 0; i < nextAdvice.Count; ++i) {
				nextAdvice[i].SetActive(true);
			}
			for (int i = 0; i < disableObject.Count; ++i) {
				disableObject[i].SetActive(false);
			}
			gameObject.SetActive(false);
		}
		else {
			// While the hint is unseen these objects stay hidden. Update reactivates them once the
			// preference appears.
			for (int i = 0; i < disableObjectUndoShow.Count; ++i) {
				disableObjectUndoShow[i].SetActive(false);
			}
		}
	}

	void Update () {
		// Only reached right after a check frame, when the counter has gone from 5 to 6.
		if (countToUpdate > countToUpdate0) {
			countToUpdate = 0;
		}
		if (countToUpdate == countToUpdate0) {
			fps_Controller.Activate(0.2f);
			if (PrefManager.HasPref(adviceName.ToString())) {
				for (int i = 0; i < nextAdvice.Count; ++i) {
					nextAdvice[i].SetActive(true);
				}
				for (int i = 0; i < disableObject.Count; ++i) {
					disableObject[i].SetActive(false);
				}
				// What was hidden only while this hint was unseen shows again.
				for (int i = 0; i < disableObjectUndoShow.Count; ++i) {
					disableObjectUndoShow[i].SetActive(true);
				}
				gameObject.SetActive(false);
			}
		}
		++countToUpdate;
	}
}

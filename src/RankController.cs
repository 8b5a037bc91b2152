/*
 * After the first frame ends, hides every rank object, shows the highest rank whose experience
 * threshold is met, and stores that rank index as both the plane and rocket bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankController : MonoBehaviour {
	public List<GameObject> rankGameObject;
	public List<int> maxLevel;

	IEnumerator Start () {
		yield return new WaitForEndOfFrame ();
		for (int i = 0; i < rankGameObject.Count; ++i) {
			rankGameObject [i].SetActive (false);
		}
		// Stays -1 when experience is below maxLevel[0], and -1 is then stored as the bonus. Both
		// lists need at least six entries.
		int rank = -1;
		// Thresholds are checked from 5 down. For example, with maxLevel[1]=100, maxLevel[2]=200
		// and experience 150, only rank 1 shows.
		if (MagazineController.expirience >= maxLevel [5]) {
			rankGameObject [5].SetActive (true);
			rank = 5;
		}
		else {
			if (MagazineController.expirience >= maxLevel [4]) {
				rankGameObject [4].SetActive (true);
				rank = 4;
			}
			else {
				if (MagazineController.expirience >= maxLevel [3]) {
					rankGameObject [3].SetActive (true);
					rank = 3;
				}
				else {
					if (MagazineController.expirience >= maxLevel [2]) {
						rankGameObject [2].SetActive (true);
						rank = 2;
					}
					else {
						if (MagazineController.expirience >= maxLevel [1]) {
							rankGameObject [1].SetActive (true);
							rank = 1;
						}
						else {
							if (MagazineController.expirience >= maxLevel [0]) {
								rankGameObject [0].SetActive (true);
								rank = 0;
							}
						}
					}
				}
			}
		}
		PrefManager.SetPref (PrefManager.PlaneBonus, rank);
		PrefManager.SetPref (PrefManager.RocketBonus, rank);
	}
}

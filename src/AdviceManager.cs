/*
 * Shows one advice tip (an image and its matching text) each time the scene starts, stepping
 * through the lists by an index saved in player prefs. It then destroys every advice image that is
 * still inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdviceManager : MonoBehaviour {
    public List<GameObject> adviceImage;
    public List<GameObject> adviceText;
    void Start() {
        if(PrefManager.HasPref(PrefManager.CurAdvice)) {
            int cur = PrefManager.GetIntPref(PrefManager.CurAdvice);

            // The saved index is the tip shown last time, so the next one is taken. For example,
            // saved 2 with three images gives 3, which wraps to 0 below.
            cur++;

            // A stored index at or beyond the list, after tips are removed, wraps to the first.
            if(cur >= adviceImage.Count) {
                cur = 0;
            }

            adviceImage[cur].SetActive(true);
            adviceText[cur].SetActive(true);

            PrefManager.SetPref(PrefManager.CurAdvice, cur);
        } else {
            PrefManager.SetPref(PrefManager.CurAdvice, 0);

            adviceImage[0].SetActive(true);
            adviceText[0].SetActive(true);
        }

        // Remove shifts the later items down one slot, so i steps back to check the same index
        // again. adviceText is left as it is.
        for(int i = 0; i < adviceImage.Count; i++) {
            if(!adviceImage[i].gameObject.activeSelf) {
                GameObject buff = adviceImage[i].gameObject;
                Destroy(buff);
                adviceImage.Remove(buff);
                i--;
            }
        }
    }
}

/*
 * Sets up one level tile on a level-choice screen. Load decides from saved prefs whether the tile
 * is locked. If it is not, Load fills the tile with the level's sprites, number, best score, lives
 * ratio and earned medal colours, and it does this only once per instance. SetVisible separately
 * turns the tile's images and texts on or off as a group, and skips the optional shadow and rank
 * pieces when they are unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChooseSceneLevelController : MonoBehaviour {

	/// <summary>
	/// Zero-based level index; it picks the resource folder and the pref slots, and is displayed
	/// plus one.
	/// </summary>
	public int idLevel;

	public Image bgImage;
	public Image sObjImage;
	public Image shadowImage;
	public Image lockImage;
	public Image chooseImage;
	public Image unChooseImage;
	public Image rankImage;

	public TextMeshProUGUI levelNumText;
	public TextMeshProUGUI levelTitleText;
	public TextMeshProUGUI levelScoreText;
	public TextMeshProUGUI levelScoreTitleText;
	public TextMeshProUGUI rankText;
	public TextMeshProUGUI liveText;

	public GameObject lockGameObject;

	/// <summary>
	/// Set at the end of Load so that later calls do nothing.
	/// </summary>
	private bool isLoad;

	public Image bronzeDiffImage;
	public Image silverDiffImage;
	public Image goldDiffImage;
	public Image brillDiffImage;

	public Image liveImage;

	public void SetVisible(bool visible)
	{
		bgImage.enabled = visible;
		sObjImage.enabled = visible;
		// shadowImage is optional; rankText is only touched when rankImage is assigned, so the two
		// must be assigned together or not at all.
		if (shadowImage != null) shadowImage.enabled = visible;
		levelNumText.enabled =visible;
		levelScoreText.enabled = visible;
		liveText.enabled = visible;
		lockImage.enabled = visible;
		chooseImage.enabled = visible;
		unChooseImage.enabled = visible;
		if (rankImage != null) {
			rankImage.enabled = visible;
			rankText.enabled = visible;
		}

		levelTitleText.enabled = visible;
		levelScoreTitleText.enabled = visible;

		bronzeDiffImage.enabled = visible;
		silverDiffImage.enabled = visible;
		goldDiffImage.enabled = visible;
		brillDiffImage.enabled =  visible;
		liveImage.enabled = visible;
	}

	public void Load() {
		if (!isLoad) {
			// A tile is locked when the previous level has no saved score, except level 0, which
			// is always open; e.g. idLevel 3 stays locked until LevelScore slot 2 exists.
			if (PrefManager.HasPref (PrefManager.LevelScore, idLevel - 1) == false && idLevel != 0) {
				// Hides every child, then reactivates only the lock object, so a locked tile shows
				// nothing else.
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild (i).gameObject.SetActive (false);
				}
				lockGameObject.SetActive (true);
			} else {
				// Sprites come from Resources under gfx/levels/level_<idLevel>/, e.g.
				// gfx/levels/level_4/bg for idLevel 4.
				Sprite bgSprite = (Sprite)Resources.Load ("gfx/levels/level_" + idLevel +"/bg", typeof(Sprite));
				bgImage.sprite = bgSprite;
				bgSprite = (Sprite)Resources.Load ("gfx/levels/level_" + idLevel +"/sObjNew", typeof(Sprite));
				sObjImage.sprite = bgSprite;
				if (shadowImage != null) {
					bgSprite = (Sprite)Resources.Load ("gfx/levels/level_" + idLevel + "/shadow", typeof(Sprite));
					shadowImage.sprite = bgSprite;
				}

				levelNumText.text = (idLevel + 1).ToString ();

				if (PrefManager.HasPref (PrefManager.LevelScore, idLevel)) {
					levelScoreText.text = PrefManager.GetIntPref(PrefManager.LevelScore, idLevel).ToString();
				} else {
					// Without a saved score, the score's parent group is hidden instead of showing
					// an empty number.
					levelScoreText.transform.parent.gameObject.SetActive (false);
				}

				// Lives show as end/start, e.g. 3/5 when EndLiveLevel holds 3 and StartLiveLevel
				// holds 5; each medal image turns white only when its own pref exists and keeps
				// its editor colour otherwise.
				if (PrefManager.HasPref (PrefManager.StartLiveLevel, idLevel) && PrefManager.HasPref (PrefManager.EndLiveLevel, idLevel)) {
					liveText.text = PrefManager.GetIntPref (PrefManager.EndLiveLevel, idLevel).ToString () + "/" + PrefManager.GetIntPref (PrefManager.StartLiveLevel, idLevel).ToString ();

					if (PrefManager.HasPref (PrefManager.IsBronzeLevel, idLevel)) {
						bronzeDiffImage.color = Color.white;
					} 

					if (PrefManager.HasPref (PrefManager.IsSilverLevel, idLevel)) {
						silverDiffImage.color = Color.white;
					} 

					if (PrefManager.HasPref (PrefManager.IsGoldLevel, idLevel)) {
						goldDiffImage.color = Color.white;
					} 

					if (PrefManager.HasPref (PrefManager.IsBrillLevel, idLevel)) {
						brillDiffImage.color = Color.white;
					} 


				} else {
					// Missing live data hides both the lives group and the group holding the
					// brilliant medal image.
					liveText.transform.parent.gameObject.SetActive(false);
					brillDiffImage.transform.parent.gameObject.SetActive(false);
				}

			}


			isLoad = true;
		}
	}
}

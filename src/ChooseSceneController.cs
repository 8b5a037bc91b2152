using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level-select screen. Fills the tiles, keeps the chosen level in PreLoadSceneController.idLevel
/// and goes on to the shop on Play. It also runs the reward clock: the time since the last visit,
/// and the time on this screen, is added to TimeRewards.
/// </summary>
public class ChooseSceneController : MonoBehaviour {

	public List<ChooseSceneLevelController> levels;
	public DifficultMenu difficultMenu;
	public FadeController fade;
	private float clock;

	/// <summary>
	/// Runs before the reward icon's Start reads TimeRewards. The clock only runs once the reward
	/// feature is on (a TimeRewards pref exists).
	/// </summary>
	void Awake() {
		System.DateTime now = System.DateTime.Now;
		System.DateTime last;
		if (PrefManager.HasPref(PrefManager.TimeRewards) && PrefManager.HasPref(PrefManager.LastDateVisit) &&
			System.DateTime.TryParse(PrefManager.GetStringPref(PrefManager.LastDateVisit), out last) && now > last) {
			PrefManager.SetPref(PrefManager.TimeRewards, PrefManager.GetFloatPref(PrefManager.TimeRewards) + (float)(now - last).TotalSeconds);
		}
		PrefManager.SetPref(PrefManager.LastDateVisit, now.ToString());
	}

	/// <summary>
	/// While the screen is open the reward clock runs on, a second at a time; the visit's date
	/// moves with it, so the next visit adds only the time away.
	/// </summary>
	void Update() {
		clock += Time.unscaledDeltaTime;
		if (clock >= 1f) {
			if (PrefManager.HasPref(PrefManager.TimeRewards)) {
				PrefManager.SetPref(PrefManager.TimeRewards, PrefManager.GetFloatPref(PrefManager.TimeRewards) + clock);
				PrefManager.SetPref(PrefManager.LastDateVisit, System.DateTime.Now.ToString());
			}
			clock = 0;
		}
	}

	/// <summary>
	/// Fills every tile and chooses the last open one.
	/// </summary>
	void Start() {
		int last = 0;
		for (int i = 0; i < levels.Count; i++) {
			levels[i].Load();
			levels[i].SetVisible(true);
			if (IsOpen(levels[i].idLevel)) {
				last = levels[i].idLevel;
			}
		}
		Choose(last);
	}

	/// <summary>
	/// Level 0 is always open; level N opens once level N-1 has a stored score, as the tiles show.
	/// </summary>
	public static bool IsOpen(int idLevel) {
		return idLevel == 0 || PrefManager.HasPref(PrefManager.LevelScore, idLevel - 1);
	}

	/// <summary>
	/// Tile button. A locked level can't be chosen.
	/// </summary>
	public void Choose(int idLevel) {
		if (!IsOpen(idLevel)) {
			return;
		}
		PreLoadSceneController.idLevel = idLevel;
		for (int i = 0; i < levels.Count; i++) {
			bool chosen = levels[i].idLevel == idLevel;
			levels[i].chooseImage.gameObject.SetActive(chosen);
			levels[i].unChooseImage.gameObject.SetActive(!chosen);
		}
		difficultMenu.IsUnrealUnlock(idLevel);
	}

	public void Play() {
		// Ignored while a fade is already running, so repeated taps start one switch.
		if (FadeController.isClose && IsOpen(PreLoadSceneController.idLevel)) {
			fps_Controller.Activate(0.5f);
			PrefManager.SetPref(PrefManager.AdviceChoosePlay, 1);
			StartCoroutine(fade.StartSwitch(SceneSwitcher.magazineSceneName));
		}
	}
}

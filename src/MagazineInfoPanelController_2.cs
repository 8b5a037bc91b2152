/*
 * Shows level, damage and speed values. SetStartParametrs records a baseline and resets colours.
 * SetTempParametrs then shows candidate values coloured against that baseline: higher uses
 * goodColor, lower uses wrongColor and equal uses baseColor. The baselines start at 0, so
 * SetStartParametrs should run first. For example, with damageStart 10 and a candidate of 15, the
 * panel shows "+15%" in goodColor.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MagazineInfoPanelController_2 : MonoBehaviour {
	private int levelStart;
	private int damageStart;
	private int speedStart;
	public TextMeshProUGUI levelText, damageText, speedText;
	public Color baseColor, wrongColor, goodColor;

	public void SetStartParametrs(int level, int damage, int speed) {
		levelText.color = baseColor;
		damageText.color = baseColor;
		speedText.color = baseColor;
		levelStart = level;
		damageStart = damage;
		speedStart = speed;
		levelText.text = level.ToString();
		damageText.text = "+" + damage.ToString() + "%";
		speedText.text = "+" + speed.ToString() + "%";
	}

	/// <summary>
	/// Reads indices 0, 1 and 2 as level, damage and speed. A list shorter than three elements
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetStartParametrs(List<int> parametr) {
		levelText.color = baseColor;
		damageText.color = baseColor;
		speedText.color = baseColor;
		levelStart = parametr[0];
		damageStart = parametr[1];
		speedStart = parametr[2];
		levelText.text = parametr[0].ToString();
		damageText.text = "+" + parametr[1].ToString() + "%";
		speedText.text = "+" + parametr[2].ToString() + "%";
	}

	public void SetTempParametrs(int level, int damage, int speed) {
		// Level has no lower-than-baseline case, so a lower level keeps whatever colour it had
		// before.
		if (level > levelStart) {
			levelText.color = goodColor;
		}
		if (level == levelStart) {
			levelText.color = baseColor;
		}
		if (damage > damageStart) {
			damageText.color = goodColor;
		}
		if (damage < damageStart) {
			damageText.color = wrongColor;
		}
		if (damage == damageStart) {
			damageText.color = baseColor;
		}
		if (speed > speedStart) {
			speedText.color = goodColor;
		}
		if (speed < speedStart) {
			speedText.color = wrongColor;
		}
		if (speed == speedStart) {
			speedText.color = baseColor;
		}
		levelText.text = level.ToString();
		damageText.text = "+" + damage.ToString() + "%";
		speedText.text = "+" + speed.ToString() + "%";
	}

	public void SetTempParametrs(List<int> parametr) {
		if (parametr[0] > levelStart) {
			levelText.color = goodColor;
		}
		if (parametr[0] == levelStart) {
			levelText.color = baseColor;
		}
		// Same order as the int overload, with the list's indices 0, 1 and 2 standing in for
		// level, damage and speed.
		if (parametr[1] > damageStart) {
			damageText.color = goodColor;
		}
		if (parametr[1] < damageStart) {
			damageText.color = wrongColor;
		}
		if (parametr[1] == damageStart) {
			damageText.color = baseColor;
		}
		if (parametr[2] > speedStart) {
			speedText.color = goodColor;
		}
		if (parametr[2] < speedStart) {
			speedText.color = wrongColor;
		}
		if (parametr[2] == speedStart) {
			speedText.color = baseColor;
		}
		levelText.text = parametr[0].ToString();
		damageText.text = "+" + parametr[1].ToString() + "%";
		speedText.text = "+" + parametr[2].ToString() + "%";
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagazineItemDescription : MonoBehaviour
{
	public Transform panelInfoTransform;

	public Text descriptionLocalText;

	public Text descriptionText;

	public Text needXpText;

	public int typeDescription;

	public Text type_0_damageText;

	public Text type_0_asText;

	public int towerId;

	public Text type_1_levelText;

	public Text type_1_xpText;

	public Text type_2_damageText;

	public Text type_2_asText;

	public Text type_3_damageText;

	public Text type_3_radiusText;

	public Text type_3_timeReactionText;

	public Text type_4_damageText;

	public Text type_5_damageText;

	public Text type_5_radiusText;

	public Text type_5_timeReactionText;

	public Text type_6_damageText;

	public Text type_6_numText;

	public Text type_7_damageText;

	public Text type_7_radiusText;

	public Text type_7_timeReactionText;

	public Text type_8_damageText;

	public Text type_9_damageText;

	public Text type_9_radiusText;

	public Text type_9_timeReactionText;

	public Text type_10_damageText;

	public Text type_10_numText;

	public Text type_11_descText;

	public Text type_12_descText;

	public Text type_13_descText;

	public Text type_bs_damageText;

	public Text type_bs_asText;

	public Text type_bs_ch_damageText;

	public Text type_bs_ch_asText;

	public LoadTowerParametrs towerParametrs;

	public LoadSkillsParametrs skillParametrs;

	public TreeElement updater;

	public SubMagazineBonusButton ability;

	public SubMagazineController magazineTower;

	private void InitText()
	{
		this.descriptionLocalText.GetComponent<Localization>().Init();
		this.panelInfoTransform.GetComponent<MagazineInfoPanelController>().Init();
	}

	private void OnEnable()
	{
		// Only these types refresh themselves when enabled, and only while the parent of the
		// localized text is active. The other types depend on SetPanelInfoText being called from
		// elsewhere.
		if (this.typeDescription == 0 || this.typeDescription == 3 || this.typeDescription == 7 || this.typeDescription == 11 || this.typeDescription == 16)
		{
			if (this.descriptionLocalText.transform.parent.gameObject.activeSelf)
			{
				if (this.towerParametrs != null)
				{
					// The parameter tables are reloaded before the panel reads them by index.
					// Every case then assumes that the table entry for its id exists.
					this.towerParametrs.loadTowerInfo();
				}
				if (this.skillParametrs != null)
				{
					this.skillParametrs.loadSkillsInfo();
				}
				this.SetPanelInfoText();
			}
		}
	}

	private void OnDisable()
	{
		Debug.Log("MagazineItemDescriptionOnDisable");
		if (this.updater != null)
		{
			// Leaving the panel resets the buy buttons, so no half-finished purchase state remains
			// when it opens again.
			this.updater.buyButton.ResetState();
		}
		if (this.ability != null)
		{
			this.ability.buyButton.ResetState();
		}
	}

	public void SetPanelInfoText()
	{
		// Localization and the info panel are initialised first, so descriptionLocalText holds the
		// current language before it is copied.
		this.InitText();
		// The first two children of the panel are kept as they are. Every later child is hidden so
		// that only the one for this type stays visible.
		for (int i = 2; i < this.panelInfoTransform.childCount; i++)
		{
			this.panelInfoTransform.GetChild(i).gameObject.SetActive(false);
		}
		// Each description type owns the panel child at index typeDescription + 2, so the panel
		// needs a child for every type value used. Type 14 has no case below, but its child is
		// still shown.
		this.panelInfoTransform.GetChild(this.typeDescription + 2).gameObject.SetActive(true);
		// The font is copied together with the text so that localized characters render with the
		// font the localization chose.
		this.descriptionText.font = this.descriptionLocalText.font;
		this.descriptionText.text = this.descriptionLocalText.text;
		if (this.updater != null)
		{
			// The experience cost is shown only while the player has less than the price. Several
			// cases below hide or show this label again after this check, so their setting wins.
			if ((float)MagazineController.expirience < this.updater.GetExpirience())
			{
				this.needXpText.gameObject.SetActive(true);
				this.needXpText.transform.GetChild(0).GetComponent<Text>().text = this.updater.GetExpirience().ToString();
			}
			else
			{
				this.needXpText.gameObject.SetActive(false);
			}
		}
		switch (this.typeDescription)
		{
		case 0:
		{
			float num = PrefManager.GetIntPref(PrefManager.TowerDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float num2 = PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			// Damage is base damage scaled by the combined percent bonus. For example, base 10
			// with a tower bonus of 15 and a skill bonus of 5 gives 10 * 1.2 = 12.
			float num3 = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + num / 100f);
			float num4 = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + num2 / 100f);
			this.type_0_damageText.transform.GetChild(0).GetComponent<Text>().text = num3.ToString();
			this.type_0_asText.transform.GetChild(0).GetComponent<Text>().text = num4.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		case 1:
			// The level shown is the bonus id plus 4. The experience is twice that, capped at 12.
			// For example, id 0 gives level 4 and 8 experience, and id 2 gives 12 experience.
			this.type_1_levelText.transform.GetChild(0).GetComponent<Text>().text = (this.updater.GetIdBonus() + 4).ToString();
			this.type_1_xpText.transform.GetChild(0).GetComponent<Text>().text = Mathf.Min((this.updater.GetIdBonus() + 4) * 2, 12).ToString();
			break;
		case 2:
		{
			// The result depends on this updater's position in the magazine. Cases 2, 4, 8 and 15
			// all read index 1, and cases 2 and 15 also read index 2.
			List<int> additionalBonus = this.updater.magazine.GetAdditionalBonus(this.updater);
			float num5 = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + (PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed)) / 100f);
			float num6 = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + (PrefManager.GetIntPref(PrefManager.TowerDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillDamage)) / 100f);
			// The preview for the next level puts additionalBonus[2] in place of the tower's saved
			// speed bonus, but keeps the skill bonus. The list holds level, damage and speed.
			float num7 = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + (float)(additionalBonus[2] + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed)) / 100f);
			float num8 = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + (float)(additionalBonus[1] + PrefManager.GetIntPref(PrefManager.BonusSkillDamage)) / 100f);
			string text = string.Empty;
			if (num8 - num6 >= 0f)
			{
				// The difference is cut to two decimals toward zero, not rounded. For example,
				// 1.239 shows as "+1.23" and -0.017 shows as -0.01. A difference of exactly zero
				// gets a plus sign and shows as "+0".
				text = "+" + ((float)((int)(100f * (num8 - num6))) / 100f).ToString();
			}
			else
			{
				float num9 = (float)((int)(100f * (num8 - num6))) / 100f;
				text = num9.ToString();
			}
			string text2 = string.Empty;
			if (num7 - num5 >= 0f)
			{
				text2 = "+" + ((float)((int)(100f * (num7 - num5))) / 100f).ToString();
			}
			else
			{
				float num10 = (float)((int)(100f * (num7 - num5))) / 100f;
				text2 = num10.ToString();
			}
			this.type_2_damageText.transform.GetChild(0).GetComponent<Text>().text = num6 + "\n" + text;
			this.type_2_asText.transform.GetChild(0).GetComponent<Text>().text = num5 + "\n" + text2;
			break;
		}
		case 3:
		{
			float num11 = PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1);
			int id;
			// This finds the highest saved plane level, counting up from 1 while the next key
			// exists. For example, if keys 1 and 2 exist but 3 does not, id is 2. If key 1 is
			// missing, id stays 0. A gap in the keys stops the search early.
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			int num12 = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				// A saved value for this level is extra units added on top of the base count from
				// the level table.
				num12 = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id) + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				num12 = this.skillParametrs.planeParametrs[id].num;
			}
			// Total strike damage is count times per-unit damage times the percent bonus. For
			// example, 3 * 10 * (1 + 20 / 100) = 36.
			float num13 = (float)num12 * this.skillParametrs.planeParametrs[id].damage * (1f + num11 / 100f);
			this.type_3_damageText.transform.GetChild(0).GetComponent<Text>().text = num13.ToString();
			float num14 = this.skillParametrs.planeParametrs[id].radius;
			this.type_3_radiusText.transform.GetChild(0).GetComponent<Text>().text = num14.ToString();
			float num15 = this.skillParametrs.planeParametrs[id].attackTime;
			this.type_3_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = num15.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		case 4:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			List<int> additionalBonus2 = this.updater.magazine.GetAdditionalBonus(this.updater);
			int num16 = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				int intPref = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id);
				num16 = intPref + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				num16 = this.skillParametrs.planeParametrs[id].num;
			}
			float num17 = (float)num16 * this.skillParametrs.planeParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			// Only the damage percent changes in this preview. The unit count and the level stay
			// as they are now.
			float num18 = (float)num16 * this.skillParametrs.planeParametrs[id].damage * (1f + (float)(additionalBonus2[1] + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string text3 = string.Empty;
			if (num18 - num17 >= 0f)
			{
				text3 = "+" + ((float)((int)(100f * (num18 - num17))) / 100f).ToString();
			}
			else
			{
				float num19 = (float)((int)(100f * (num18 - num17))) / 100f;
				text3 = num19.ToString();
			}
			this.type_4_damageText.transform.GetChild(0).GetComponent<Text>().text = num17 + "\n" + text3;
			break;
		}
		case 5:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			int num20 = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				int intPref2 = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id);
				num20 = intPref2 + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				num20 = this.skillParametrs.planeParametrs[id].num;
			}
			int num21 = 0;
			// The next level is the one the updater points at. Its count, damage, radius and
			// reaction time are compared with the current highest level found above.
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, this.updater.GetIdBonus()))
			{
				int intPref3 = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, this.updater.GetIdBonus());
				num21 = intPref3 + this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].num;
			}
			else
			{
				num21 = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].num;
			}
			float num22 = (float)num20 * this.skillParametrs.planeParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float num23 = (float)num21 * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string text4 = string.Empty;
			if (num23 - num22 >= 0f)
			{
				text4 = "+" + ((float)((int)(100f * (num23 - num22))) / 100f).ToString();
			}
			else
			{
				float num24 = (float)((int)(100f * (num23 - num22))) / 100f;
				text4 = num24.ToString();
			}
			this.type_5_damageText.transform.GetChild(0).GetComponent<Text>().text = num22 + "\n" + text4;
			float num25 = this.skillParametrs.planeParametrs[id].radius;
			// Radius and reaction time come straight from the two level rows, with no bonus
			// applied.
			float num26 = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].radius;
			string text5 = string.Empty;
			if (num26 - num25 >= 0f)
			{
				text5 = "+" + ((float)((int)(100f * (num26 - num25))) / 100f).ToString();
			}
			else
			{
				float num27 = (float)((int)(100f * (num26 - num25))) / 100f;
				text5 = num27.ToString();
			}
			this.type_5_radiusText.transform.GetChild(0).GetComponent<Text>().text = num25 + "\n" + text5;
			float num28 = this.skillParametrs.planeParametrs[id].attackTime;
			float num29 = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].attackTime;
			string text6 = string.Empty;
			if (num29 - num28 >= 0f)
			{
				text6 = "+" + ((float)((int)(100f * (num29 - num28))) / 100f).ToString();
			}
			else
			{
				float num30 = (float)((int)(100f * (num29 - num28))) / 100f;
				text6 = num30.ToString();
			}
			this.type_5_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = num28 + "\n" + text6;
			break;
		}
		case 6:
		{
			int idBonus = this.updater.GetIdBonus();
			string text7 = string.Empty;
			// If the item has not been bought, the preview adds one unit, shown as "+1". If it has
			// been bought, the count does not change and "0" is shown.
			if (!this.updater.GetInfoBuy())
			{
				text7 = "+1";
			}
			else
			{
				text7 = "0";
			}
			int num31 = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, idBonus))
			{
				int intPref4 = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, idBonus);
				num31 = intPref4 + this.skillParametrs.planeParametrs[idBonus].num;
			}
			else
			{
				num31 = this.skillParametrs.planeParametrs[idBonus].num;
			}
			this.type_6_numText.transform.GetChild(0).GetComponent<Text>().text = num31 + "\n" + text7;
			float num32 = (float)num31 * this.skillParametrs.planeParametrs[idBonus].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float num33 = 0f;
			if (!this.updater.GetInfoBuy())
			{
				// The damage preview uses the count plus one, matching the "+1" shown above.
				float num34 = num31 + 1;
				num33 = num34 * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			else
			{
				float num35 = num31;
				num33 = num35 * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			string text8 = string.Empty;
			if (num33 - num32 >= 0f)
			{
				text8 = "+" + ((float)((int)(100f * (num33 - num32))) / 100f).ToString();
			}
			else
			{
				float num36 = (float)((int)(100f * (num33 - num32))) / 100f;
				text8 = num36.ToString();
			}
			this.type_6_damageText.transform.GetChild(0).GetComponent<Text>().text = num32 + "\n" + text8;
			break;
		}
		case 7:
		{
			float num37 = PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1);
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			int num38 = 0;
			// As in the other rocket cases, saved extra units are added to the table count.
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				num38 = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id) + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				num38 = this.skillParametrs.rocketParametrs[id].num;
			}
			float num39 = (float)num38 * this.skillParametrs.rocketParametrs[id].damage * (1f + num37 / 100f);
			this.type_7_damageText.transform.GetChild(0).GetComponent<Text>().text = num39.ToString();
			float num40 = this.skillParametrs.rocketParametrs[id].radius;
			this.type_7_radiusText.transform.GetChild(0).GetComponent<Text>().text = num40.ToString();
			float num41 = this.skillParametrs.rocketParametrs[id].attackTime;
			this.type_7_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = num41.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		case 8:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			List<int> additionalBonus3 = this.updater.magazine.GetAdditionalBonus(this.updater);
			int num42 = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				int intPref5 = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id);
				num42 = intPref5 + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				num42 = this.skillParametrs.rocketParametrs[id].num;
			}
			float num43 = (float)num42 * this.skillParametrs.rocketParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float num44 = (float)num42 * this.skillParametrs.rocketParametrs[id].damage * (1f + (float)(additionalBonus3[1] + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string text9 = string.Empty;
			if (num44 - num43 >= 0f)
			{
				text9 = "+" + ((float)((int)(100f * (num44 - num43))) / 100f).ToString();
			}
			else
			{
				float num45 = (float)((int)(100f * (num44 - num43))) / 100f;
				text9 = num45.ToString();
			}
			this.type_8_damageText.transform.GetChild(0).GetComponent<Text>().text = num43 + "\n" + text9;
			break;
		}
		case 9:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			int num46 = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				int intPref6 = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id);
				num46 = intPref6 + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				num46 = this.skillParametrs.rocketParametrs[id].num;
			}
			int num47 = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, this.updater.GetIdBonus()))
			{
				int intPref7 = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, this.updater.GetIdBonus());
				num47 = intPref7 + this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].num;
			}
			else
			{
				num47 = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].num;
			}
			float num48 = (float)num46 * this.skillParametrs.rocketParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float num49 = (float)num47 * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string text10 = string.Empty;
			if (num49 - num48 >= 0f)
			{
				text10 = "+" + ((float)((int)(100f * (num49 - num48))) / 100f).ToString();
			}
			else
			{
				float num50 = (float)((int)(100f * (num49 - num48))) / 100f;
				text10 = num50.ToString();
			}
			this.type_9_damageText.transform.GetChild(0).GetComponent<Text>().text = num48 + "\n" + text10;
			float num51 = this.skillParametrs.rocketParametrs[id].radius;
			float num52 = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].radius;
			string text11 = string.Empty;
			if (num52 - num51 >= 0f)
			{
				text11 = "+" + ((float)((int)(100f * (num52 - num51))) / 100f).ToString();
			}
			else
			{
				float num53 = (float)((int)(100f * (num52 - num51))) / 100f;
				text11 = num53.ToString();
			}
			this.type_9_radiusText.transform.GetChild(0).GetComponent<Text>().text = num51 + "\n" + text11;
			float num54 = this.skillParametrs.rocketParametrs[id].attackTime;
			float num55 = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].attackTime;
			string text12 = string.Empty;
			if (num55 - num54 >= 0f)
			{
				text12 = "+" + ((float)((int)(100f * (num55 - num54))) / 100f).ToString();
			}
			else
			{
				float num56 = (float)((int)(100f * (num55 - num54))) / 100f;
				text12 = num56.ToString();
			}
			this.type_9_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = num54 + "\n" + text12;
			break;
		}
		case 10:
		{
			int idBonus2 = this.updater.GetIdBonus();
			string text13 = string.Empty;
			if (!this.updater.GetInfoBuy())
			{
				text13 = "+1";
			}
			else
			{
				text13 = "0";
			}
			int num57 = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, idBonus2))
			{
				int intPref8 = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, idBonus2);
				num57 = intPref8 + this.skillParametrs.rocketParametrs[idBonus2].num;
			}
			else
			{
				num57 = this.skillParametrs.rocketParametrs[idBonus2].num;
			}
			this.type_10_numText.transform.GetChild(0).GetComponent<Text>().text = num57 + "\n" + text13;
			float num58 = (float)num57 * this.skillParametrs.rocketParametrs[idBonus2].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float num59 = 0f;
			if (!this.updater.GetInfoBuy())
			{
				float num60 = num57 + 1;
				num59 = num60 * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			else
			{
				float num61 = num57;
				num59 = num61 * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			string text14 = string.Empty;
			if (num59 - num58 >= 0f)
			{
				text14 = "+" + ((float)((int)(100f * (num59 - num58))) / 100f).ToString();
			}
			else
			{
				float num62 = (float)((int)(100f * (num59 - num58))) / 100f;
				text14 = num62.ToString();
			}
			this.type_10_damageText.transform.GetChild(0).GetComponent<Text>().text = num58 + "\n" + text14;
			break;
		}
		case 11:
			// The text moves into the type's own field, so the shared description is cleared to
			// avoid showing it twice.
			this.descriptionText.text = string.Empty;
			this.type_11_descText.text = this.descriptionLocalText.text;
			this.needXpText.gameObject.SetActive(false);
			break;
		case 12:
			this.descriptionText.text = string.Empty;
			this.type_12_descText.text = this.descriptionLocalText.text;
			break;
		case 13:
			this.descriptionText.text = string.Empty;
			this.type_13_descText.text = this.descriptionLocalText.text;
			this.needXpText.gameObject.SetActive(true);
			// The cost comes from the first magazine element rather than from the updater. This
			// label is shown whatever experience the player has.
			this.needXpText.transform.GetChild(0).GetComponent<Text>().text = this.magazineTower.magazineElement[0].GetExpirience().ToString();
			break;
		case 15:
		{
			List<int> additionalBonus4 = this.updater.magazine.GetAdditionalBonus(this.updater);
			float floatPref2 = PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			float floatPref3 = PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float num63 = additionalBonus4[2];
			float num64 = additionalBonus4[1];
			string text15 = string.Empty;
			// Both values are percent points, so the change is a simple subtraction. For example,
			// a next bonus of 25 against a current 20 shows "+5%".
			if (num64 - floatPref3 >= 0f)
			{
				float num65 = num64 - floatPref3;
				text15 = "+" + num65.ToString() + "%";
			}
			else
			{
				float num66 = num64 - floatPref3;
				text15 = num66.ToString() + "%";
			}
			string text16 = string.Empty;
			if (num63 - floatPref2 >= 0f)
			{
				text16 = "+" + (num63 - floatPref2).ToString() + "%";
			}
			else
			{
				text16 = (num63 - floatPref2).ToString() + "%";
			}
			this.type_bs_damageText.transform.GetChild(0).GetComponent<Text>().text = floatPref3 + "%" + "\n" + text15;
			this.type_bs_asText.transform.GetChild(0).GetComponent<Text>().text = floatPref2 + "%" + "\n" + text16;
			break;
		}
		case 16:
		{
			float floatPref = PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float floatPref4 = PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			// The skill bonuses are shown as raw saved values, with no base value and no percent
			// sign.
			this.type_bs_ch_damageText.transform.GetChild(0).GetComponent<Text>().text = floatPref.ToString();
			this.type_bs_ch_asText.transform.GetChild(0).GetComponent<Text>().text = floatPref4.ToString();
			break;
		}
		}
	}
}

/*
 * Fills in a shop item's info panel for one of several item kinds, picked by typeDescription.
 * SetPanelInfoText first refreshes localization and the panel controller, then shows only the
 * sub-panel for that kind and copies the localized description. It then writes current and, for
 * some kinds, next-level stats. Values come from PrefManager saves, the tower and skill tables,
 * and the updater's magazine. OnEnable calls SetPanelInfoText only for the kinds that show no
 * next-level preview, and OnDisable resets the buy buttons of the linked updater and ability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagazineItemDescription : MonoBehaviour
{
	/// <summary>
	/// Children from index 2 on are the per-kind sub-panels, in typeDescription order; the first
	/// two children are never switched by this class. The transform also carries the
	/// MagazineInfoPanelController that InitText initializes.
	/// </summary>
	public Transform panelInfoTransform;

	/// <summary>
	/// Holds the localized description and its font, which are copied into descriptionText or a
	/// kind-specific text. OnEnable refreshes the panel only while this text's parent object is
	/// active.
	/// </summary>
	public Text descriptionLocalText;

	public Text descriptionText;

	/// <summary>
	/// The number of experience points is written to this object's first child Text, not to the
	/// Text itself.
	/// </summary>
	public Text needXpText;

	/// <summary>
	/// Picks both the sub-panel (child typeDescription + 2 of panelInfoTransform) and the branch of
	/// the switch in SetPanelInfoText. A value with no case there, such as 14, gets only the panel
	/// switch, the description copy and the XP check.
	/// </summary>
	public int typeDescription;

	/// <summary>
	/// Like most of the per-kind Text fields below, this one receives its value through its first
	/// child Text. The type_11, type_12 and type_13 description fields are the exception: they are
	/// written directly.
	/// </summary>
	public Text type_0_damageText;

	public Text type_0_asText;

	/// <summary>
	/// Index into towerParametrs.towerParametrs for tower kinds. It is also passed as the id for
	/// the saved TowerDamageBonus, TowerAttackSpeedBonus, PlaneDamageBonus and RocketDamageBonus
	/// values.
	/// </summary>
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

	/// <summary>
	/// The two type_bs fields are filled by case 15 as percentages with a change line. The
	/// type_bs_ch fields are filled by case 16 with the bare saved skill bonus values.
	/// </summary>
	public Text type_bs_damageText;

	public Text type_bs_asText;

	public Text type_bs_ch_damageText;

	public Text type_bs_ch_asText;

	/// <summary>
	/// Reloaded in OnEnable when set. Cases 0 and 2 index its table by towerId, so it must be
	/// assigned for those kinds.
	/// </summary>
	public LoadTowerParametrs towerParametrs;

	/// <summary>
	/// Reloaded in OnEnable when set. The plane cases use planeParametrs and the rocket cases use
	/// rocketParametrs, indexed by the detected or updater level.
	/// </summary>
	public LoadSkillsParametrs skillParametrs;

	/// <summary>
	/// May be null; every access outside the null checks in SetPanelInfoText and OnDisable assumes
	/// it is set. That covers cases 1, 2, 4, 5, 6, 8, 9, 10 and 15.
	/// </summary>
	public TreeElement updater;

	public SubMagazineBonusButton ability;

	/// <summary>
	/// Only case 13 reads it, taking the experience value of its first magazine element.
	/// </summary>
	public SubMagazineController magazineTower;

	/// <summary>
	/// Must run before the texts are read, so that descriptionLocalText holds the current language
	/// and the panel controller is ready.
	/// </summary>
	private void InitText()
	{
		this.descriptionLocalText.GetComponent<Localization>().Init();
		this.panelInfoTransform.GetComponent<MagazineInfoPanelController>().Init();
	}

	/// <summary>
	/// Only the kinds without a next-level preview (0, 3, 7, 11, 16) refresh themselves on enable.
	/// The other kinds depend on SetPanelInfoText being called from elsewhere.
	/// </summary>
	private void OnEnable()
	{
		if (this.typeDescription == 0 || this.typeDescription == 3 || this.typeDescription == 7 || this.typeDescription == 11 || this.typeDescription == 16)
		{
			// Skips all work while the description's parent is hidden, so no tables are loaded and
			// no texts change.
			if (this.descriptionLocalText.transform.parent.gameObject.activeSelf)
			{
				// The tables are reloaded before SetPanelInfoText so the stats read below come
				// from fresh data.
				if (this.towerParametrs != null)
				{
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

	/// <summary>
	/// Returning the linked purchase buttons to their idle state keeps a half-finished buy from
	/// showing when the panel reopens.
	/// </summary>
	private void OnDisable()
	{
		Debug.Log("MagazineItemDescriptionOnDisable");
		if (this.updater != null)
		{
			this.updater.buyButton.ResetState();
		}
		if (this.ability != null)
		{
			this.ability.buyButton.ResetState();
		}
	}

	/// <summary>
	/// Shared steps run first: localization, panel choice, description copy and the XP requirement
	/// line. The switch then overrides the XP line for some kinds and writes the stats. Change
	/// strings are formatted as the difference truncated toward zero to two decimals, with "+"
	/// added when the difference is zero or more. For example, 1.237 becomes "+1.23", -0.456
	/// becomes "-0.45" and 0 becomes "+0".
	/// </summary>
	public void SetPanelInfoText()
	{
		this.InitText();
		// Starting at 2 leaves the first two children of the panel alone while hiding every
		// sub-panel.
		for (int i = 2; i < this.panelInfoTransform.childCount; i++)
		{
			this.panelInfoTransform.GetChild(i).gameObject.SetActive(false);
		}
		// Throws if typeDescription + 2 is not a valid child index, for example a negative kind or
		// one beyond the last sub-panel.
		this.panelInfoTransform.GetChild(this.typeDescription + 2).gameObject.SetActive(true);
		// The font is copied with the text so that language-specific fonts from the localization
		// carry over.
		this.descriptionText.font = this.descriptionLocalText.font;
		this.descriptionText.text = this.descriptionLocalText.text;
		// The XP line shows only while the player's experience is below the updater's requirement.
		// Cases 0, 3, 7, 11 and 13 override it afterwards.
		if (this.updater != null)
		{
			if (MagazineController.expirience < this.updater.GetExpirience())
			{
				this.needXpText.gameObject.SetActive(true);
				this.needXpText.transform.GetChild(0).GetComponent<Text>().text = this.updater.GetExpirience().ToString();
			}
			else
			{
				this.needXpText.gameObject.SetActive(false);
			}
		}
		// Kinds fall into groups: tower stats (0, 2), plane stats (3 to 6), rocket stats (7 to
		// 10), plain text (11 to 13) and skill bonus (15, 16).
		switch (this.typeDescription)
		{
		// Bonuses are percentages. For example, damage 10 with a tower bonus of 20 and a skill
		// bonus of 5 shows 10 * 1.25 = 12.5.
		case 0:
		{
			float damageBonus = PrefManager.GetIntPref(PrefManager.TowerDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float speedBonus = PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			float damage = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + damageBonus / 100f);
			float attackSpeed = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + speedBonus / 100f);
			this.type_0_damageText.transform.GetChild(0).GetComponent<Text>().text = damage.ToString();
			this.type_0_asText.transform.GetChild(0).GetComponent<Text>().text = attackSpeed.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		case 1:
			// The level shown is the updater's bonus id plus 4. The XP shown is twice that, capped
			// at 12. For example, id 1 shows 5 and 10, and id 3 shows 7 and 12 instead of 14.
			this.type_1_levelText.transform.GetChild(0).GetComponent<Text>().text = (this.updater.GetIdBonus() + 4).ToString();
			this.type_1_xpText.transform.GetChild(0).GetComponent<Text>().text = Mathf.Min((this.updater.GetIdBonus() + 4) * 2, 12).ToString();
			break;
		case 2:
		{
			// The result depends on this updater's position in the magazine. Cases 2, 4, 8 and 15
			// all read index 1, and cases 2 and 15 also read index 2.
			List<int> additionalBonus = this.updater.magazine.GetAdditionalBonus(this.updater);
			float attackSpeed = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + (PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed)) / 100f);
			float damage = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + (PrefManager.GetIntPref(PrefManager.TowerDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.BonusSkillDamage)) / 100f);
			// The preview for the next level puts additionalBonus[2] in place of the tower's saved
			// speed bonus, but keeps the skill bonus. The list holds level, damage and speed.
			float nextAttackSpeed = this.towerParametrs.towerParametrs[this.towerId].vFire * (1f + (additionalBonus[2] + PrefManager.GetIntPref(PrefManager.BonusSkillSpeed)) / 100f);
			float nextDamage = this.towerParametrs.towerParametrs[this.towerId].damage * (1f + (additionalBonus[1] + PrefManager.GetIntPref(PrefManager.BonusSkillDamage)) / 100f);
			string damageChange = string.Empty;
			// The current value is printed unrounded, and only the change is truncated.
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			string speedChange = string.Empty;
			if (nextAttackSpeed - attackSpeed >= 0f)
			{
				speedChange = "+" + ((int)(100f * (nextAttackSpeed - attackSpeed)) / 100f).ToString();
			}
			else
			{
				speedChange = ((int)(100f * (nextAttackSpeed - attackSpeed)) / 100f).ToString();
			}
			this.type_2_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			this.type_2_asText.transform.GetChild(0).GetComponent<Text>().text = attackSpeed + "\n" + speedChange;
			break;
		}
		// Plane stats at the highest level found in the saves, with no next-level preview.
		case 3:
		{
			float damageBonus = PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1);
			int id;
			// The empty loop finds the last id whose next key is missing. With saved keys for ids
			// 1 and 2 but not 3, it stops at id = 2. With no key for id 1, it stays at 0.
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			int count = 0;
			// A saved value at the detected level is extra units, added to the table's count for
			// that level.
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id) + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.planeParametrs[id].num;
			}
			// The damage shown is the total for all units. For example, 3 units of 4 damage with a
			// 50% bonus gives 3 * 4 * 1.5 = 18.
			float damage = count * this.skillParametrs.planeParametrs[id].damage * (1f + damageBonus / 100f);
			this.type_3_damageText.transform.GetChild(0).GetComponent<Text>().text = damage.ToString();
			this.type_3_radiusText.transform.GetChild(0).GetComponent<Text>().text = this.skillParametrs.planeParametrs[id].radius.ToString();
			this.type_3_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = this.skillParametrs.planeParametrs[id].attackTime.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		// Same level and count as case 3. Only the damage bonus changes in the preview.
		case 4:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			List<int> additionalBonus = this.updater.magazine.GetAdditionalBonus(this.updater);
			int count = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id) + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.planeParametrs[id].num;
			}
			float damage = count * this.skillParametrs.planeParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			// additionalBonus[1] takes the place of the saved PlaneDamageBonus, while PlayerBonus
			// 1 stays in both values. The change line therefore reflects only the plane damage
			// upgrade.
			float nextDamage = count * this.skillParametrs.planeParametrs[id].damage * (1f + (additionalBonus[1] + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_4_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			break;
		}
		// Compares the detected current level (id) with the level given by the updater's bonus id.
		// Each level has its own unit count, damage, radius and attack time.
		case 5:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.PlaneBonus, 0, id + 1); id++)
			{
			}
			int count = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, id) + this.skillParametrs.planeParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.planeParametrs[id].num;
			}
			// The next level's count is worked out the same way as the current one, using the
			// updater's level as the key.
			int nextCount = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, this.updater.GetIdBonus()))
			{
				nextCount = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, this.updater.GetIdBonus()) + this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].num;
			}
			else
			{
				nextCount = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].num;
			}
			float damage = count * this.skillParametrs.planeParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float nextDamage = nextCount * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_5_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			// Radius and attack time come straight from the table with no bonus. Their changes use
			// the same truncation and sign rule.
			float radius = this.skillParametrs.planeParametrs[id].radius;
			float nextRadius = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].radius;
			string radiusChange = string.Empty;
			if (nextRadius - radius >= 0f)
			{
				radiusChange = "+" + ((int)(100f * (nextRadius - radius)) / 100f).ToString();
			}
			else
			{
				radiusChange = ((int)(100f * (nextRadius - radius)) / 100f).ToString();
			}
			this.type_5_radiusText.transform.GetChild(0).GetComponent<Text>().text = radius + "\n" + radiusChange;
			float attackTime = this.skillParametrs.planeParametrs[id].attackTime;
			float nextAttackTime = this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].attackTime;
			string attackTimeChange = string.Empty;
			if (nextAttackTime - attackTime >= 0f)
			{
				attackTimeChange = "+" + ((int)(100f * (nextAttackTime - attackTime)) / 100f).ToString();
			}
			else
			{
				attackTimeChange = ((int)(100f * (nextAttackTime - attackTime)) / 100f).ToString();
			}
			this.type_5_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = attackTime + "\n" + attackTimeChange;
			break;
		}
		// Unlike cases 3 to 5, the level here is the updater's bonus id, not the last saved level.
		case 6:
		{
			int idBonus = this.updater.GetIdBonus();
			string countChange = string.Empty;
			// A purchase not yet made previews one more unit. Once bought, the count change is
			// "0".
			if (!this.updater.GetInfoBuy())
			{
				countChange = "+1";
			}
			else
			{
				countChange = "0";
			}
			int count = 0;
			if (PrefManager.HasPref(PrefManager.PlaneBonus, 0, idBonus))
			{
				count = PrefManager.GetIntPref(PrefManager.PlaneBonus, 0, idBonus) + this.skillParametrs.planeParametrs[idBonus].num;
			}
			else
			{
				count = this.skillParametrs.planeParametrs[idBonus].num;
			}
			this.type_6_numText.transform.GetChild(0).GetComponent<Text>().text = count + "\n" + countChange;
			// With the current count, so the damage change below comes only from the extra unit.
			// For example, 2 units of 5 damage and no bonus give 10 now and 15 next, shown as
			// "+5".
			float damage = count * this.skillParametrs.planeParametrs[idBonus].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float nextDamage = 0f;
			if (!this.updater.GetInfoBuy())
			{
				nextDamage = (count + 1) * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			else
			{
				nextDamage = count * this.skillParametrs.planeParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.PlaneDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_6_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			break;
		}
		// Rocket counterpart of case 3. It uses RocketBonus for the level search and
		// RocketDamageBonus for the bonus, and has no preview.
		case 7:
		{
			float damageBonus = PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1);
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			int count = 0;
			// As in the other rocket cases, saved extra units are added to the table count.
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id) + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.rocketParametrs[id].num;
			}
			float damage = count * this.skillParametrs.rocketParametrs[id].damage * (1f + damageBonus / 100f);
			this.type_7_damageText.transform.GetChild(0).GetComponent<Text>().text = damage.ToString();
			this.type_7_radiusText.transform.GetChild(0).GetComponent<Text>().text = this.skillParametrs.rocketParametrs[id].radius.ToString();
			this.type_7_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = this.skillParametrs.rocketParametrs[id].attackTime.ToString();
			this.needXpText.gameObject.SetActive(false);
			break;
		}
		// Rocket counterpart of case 4: same count, with additionalBonus[1] in place of the saved
		// rocket damage bonus.
		case 8:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			List<int> additionalBonus = this.updater.magazine.GetAdditionalBonus(this.updater);
			int count = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id) + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.rocketParametrs[id].num;
			}
			float damage = count * this.skillParametrs.rocketParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float nextDamage = count * this.skillParametrs.rocketParametrs[id].damage * (1f + (additionalBonus[1] + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_8_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			break;
		}
		// Rocket counterpart of case 5. It compares the detected rocket level with the updater's
		// level for damage, radius and attack time.
		case 9:
		{
			int id;
			for (id = 0; PrefManager.HasPref(PrefManager.RocketBonus, 0, id + 1); id++)
			{
			}
			int count = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, id))
			{
				count = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, id) + this.skillParametrs.rocketParametrs[id].num;
			}
			else
			{
				count = this.skillParametrs.rocketParametrs[id].num;
			}
			int nextCount = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, this.updater.GetIdBonus()))
			{
				nextCount = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, this.updater.GetIdBonus()) + this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].num;
			}
			else
			{
				nextCount = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].num;
			}
			float damage = count * this.skillParametrs.rocketParametrs[id].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float nextDamage = nextCount * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_9_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			float radius = this.skillParametrs.rocketParametrs[id].radius;
			float nextRadius = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].radius;
			string radiusChange = string.Empty;
			if (nextRadius - radius >= 0f)
			{
				radiusChange = "+" + ((int)(100f * (nextRadius - radius)) / 100f).ToString();
			}
			else
			{
				radiusChange = ((int)(100f * (nextRadius - radius)) / 100f).ToString();
			}
			this.type_9_radiusText.transform.GetChild(0).GetComponent<Text>().text = radius + "\n" + radiusChange;
			float attackTime = this.skillParametrs.rocketParametrs[id].attackTime;
			float nextAttackTime = this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].attackTime;
			string attackTimeChange = string.Empty;
			if (nextAttackTime - attackTime >= 0f)
			{
				attackTimeChange = "+" + ((int)(100f * (nextAttackTime - attackTime)) / 100f).ToString();
			}
			else
			{
				attackTimeChange = ((int)(100f * (nextAttackTime - attackTime)) / 100f).ToString();
			}
			this.type_9_timeReactionText.transform.GetChild(0).GetComponent<Text>().text = attackTime + "\n" + attackTimeChange;
			break;
		}
		// Rocket counterpart of case 6. It uses the updater's level and adds one unit to the
		// preview while the item is not yet bought.
		case 10:
		{
			int idBonus = this.updater.GetIdBonus();
			string countChange = string.Empty;
			if (!this.updater.GetInfoBuy())
			{
				countChange = "+1";
			}
			else
			{
				countChange = "0";
			}
			int count = 0;
			if (PrefManager.HasPref(PrefManager.RocketBonus, 0, idBonus))
			{
				count = PrefManager.GetIntPref(PrefManager.RocketBonus, 0, idBonus) + this.skillParametrs.rocketParametrs[idBonus].num;
			}
			else
			{
				count = this.skillParametrs.rocketParametrs[idBonus].num;
			}
			this.type_10_numText.transform.GetChild(0).GetComponent<Text>().text = count + "\n" + countChange;
			float damage = count * this.skillParametrs.rocketParametrs[idBonus].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			float nextDamage = 0f;
			if (!this.updater.GetInfoBuy())
			{
				nextDamage = (count + 1) * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			else
			{
				nextDamage = count * this.skillParametrs.rocketParametrs[this.updater.GetIdBonus()].damage * (1f + (PrefManager.GetIntPref(PrefManager.RocketDamageBonus, this.towerId) + PrefManager.GetIntPref(PrefManager.PlayerBonus, 1)) / 100f);
			}
			string damageChange = string.Empty;
			if (nextDamage - damage >= 0f)
			{
				damageChange = "+" + ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			else
			{
				damageChange = ((int)(100f * (nextDamage - damage)) / 100f).ToString();
			}
			this.type_10_damageText.transform.GetChild(0).GetComponent<Text>().text = damage + "\n" + damageChange;
			break;
		}
		// The localized text moves to the kind's own text field and the general description is
		// cleared. The XP line is hidden.
		case 11:
			this.descriptionText.text = string.Empty;
			this.type_11_descText.text = this.descriptionLocalText.text;
			this.needXpText.gameObject.SetActive(false);
			break;
		// Same as case 11, but the XP line keeps whatever the updater check above set.
		case 12:
			this.descriptionText.text = string.Empty;
			this.type_12_descText.text = this.descriptionLocalText.text;
			break;
		case 13:
			this.descriptionText.text = string.Empty;
			this.type_13_descText.text = this.descriptionLocalText.text;
			this.needXpText.gameObject.SetActive(true);
			// The requirement comes from the first element of magazineTower, and the line is shown
			// whatever the player's experience.
			this.needXpText.transform.GetChild(0).GetComponent<Text>().text = this.magazineTower.magazineElement[0].GetExpirience().ToString();
			break;
		// Compares percentages only, with no base stats. For example, a saved skill damage of 10
		// and additionalBonus[1] of 15 shows "10%" and "+5%". The difference is not truncated.
		case 15:
		{
			List<int> additionalBonus = this.updater.magazine.GetAdditionalBonus(this.updater);
			float skillSpeed = PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			float skillDamage = PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float nextSpeed = additionalBonus[2];
			float nextDamage = additionalBonus[1];
			string damageChange = string.Empty;
			if (nextDamage - skillDamage >= 0f)
			{
				damageChange = "+" + (nextDamage - skillDamage).ToString() + "%";
			}
			else
			{
				damageChange = (nextDamage - skillDamage).ToString() + "%";
			}
			string speedChange = string.Empty;
			if (nextSpeed - skillSpeed >= 0f)
			{
				speedChange = "+" + (nextSpeed - skillSpeed).ToString() + "%";
			}
			else
			{
				speedChange = (nextSpeed - skillSpeed).ToString() + "%";
			}
			this.type_bs_damageText.transform.GetChild(0).GetComponent<Text>().text = skillDamage + "%" + "\n" + damageChange;
			this.type_bs_asText.transform.GetChild(0).GetComponent<Text>().text = skillSpeed + "%" + "\n" + speedChange;
			break;
		}
		// Shows the saved skill bonuses as bare numbers, without a "%" sign or a change line.
		case 16:
		{
			float skillDamage = PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
			float skillSpeed = PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
			this.type_bs_ch_damageText.transform.GetChild(0).GetComponent<Text>().text = skillDamage.ToString();
			this.type_bs_ch_asText.transform.GetChild(0).GetComponent<Text>().text = skillSpeed.ToString();
			break;
		}
		}
	}
}

/*
 * Displays a tower's star rank and experience as image fill amounts, and drives the panel's open
 * and close animations. SetMaxParametrs has to run before SetCurrentParametrs, because the stored
 * maximum experience divides the current value. Stars form tiers of four: bronze 1–4, silver 5–8,
 * gold 9–12 and brill 13–16. Only the current tier's image is shown. Outside the first call, a
 * change of stars also activates the parent tower_controller's level-up sign with that tier's
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TowerInterfaceController : MonoBehaviour {

	public Image expirienceImage;

	public Image starsBronzeImage;
	public Image starsSilverImage;
	public Image starsGoldImage;
	public Image starsBrillImage;

	private int stars;
	private int maxStars;

	private float expirience;
	private float maxExpirience;

	public void SetMaxParametrs(int maxStars, float maxExpirience){
		this.maxStars = maxStars;
		this.maxExpirience = maxExpirience;
	}

	public void SetCurrentParametrs(int stars, float expirience, bool isFirst)
	{

		// The star images are redrawn only when the count differs from the stored one; the field
		// starts at 0, so a first call with any positive count draws them.
		if(this.stars != stars){
			this.stars = stars;

			Image starsType = null;

			starsBronzeImage.gameObject.SetActive(false);
			starsSilverImage.gameObject.SetActive(false);
			starsGoldImage.gameObject.SetActive(false);
			starsBrillImage.gameObject.SetActive(false);

			// Integer division picks the tier: 6 stars gives 5 / 4 = 1, silver, filled (6 - 4) / 4
			// = 0.5. Zero stars gives -1 / 4 = 0 in C#, so bronze with fill 0; counts above 16
			// match no case and leave every tier hidden.
			switch ((stars - 1) / 4)
			{
				case 0:
					starsType = starsBronzeImage;
					starsBronzeImage.gameObject.SetActive(true);
					starsType.fillAmount = stars / 4f;
					// isFirst suppresses the level-up sign, so the panel's initial fill does not
					// announce a level up.
					if(!isFirst){
						transform.parent.GetComponent<tower_controller>().towerInterfaceLevelUpSign.Activate(0);
					}
					break;
				case 1:
					starsType = starsSilverImage;
					starsSilverImage.gameObject.SetActive(true);
					starsType.fillAmount = (stars-4) / 4f;
					if(!isFirst){
						transform.parent.GetComponent<tower_controller>().towerInterfaceLevelUpSign.Activate(1);
						
					}
					break;
				case 2:
					starsType = starsGoldImage;
					starsGoldImage.gameObject.SetActive(true);
					starsType.fillAmount = (stars-8) / 4f;
					if(!isFirst){
						transform.parent.GetComponent<tower_controller>().towerInterfaceLevelUpSign.Activate(2);
						
					}
					break;
				case 3:
					starsType = starsBrillImage;
					starsBrillImage.gameObject.SetActive(true);
					starsType.fillAmount = (stars-12) / 4f;
					if(!isFirst){
						transform.parent.GetComponent<tower_controller>().towerInterfaceLevelUpSign.Activate(3);
						
					}
					break;
			}	
		}

		this.expirience = expirience;
		expirienceImage.fillAmount   = expirience / maxExpirience;
	}

	public void Close() {
		transform.GetChild (0).GetComponent<Animator> ().SetBool ("close", true);
	}

	public void Open() {
		// Switching the object off and on again re-enables its Animator before the open flag is
		// set, even when the panel was already active.
		gameObject.SetActive (false);
		gameObject.SetActive (true);
		transform.GetChild (0).GetComponent<Animator> ().SetBool ("open", true);

		PrefManager.SetPref (PrefManager.AdviceGamePushTowerToUpdate, 	1);
	}

	public void OpenNoAnimation() {
		gameObject.SetActive (true);
	}
}

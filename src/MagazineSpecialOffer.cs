/*
 * Activates one special-offer variant and writes its new and old amounts. Close hides the panel by
 * clearing the animator's "show" flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MagazineSpecialOffer : MonoBehaviour {
	public List<GameObject> typeOffer;
	public TextMeshProUGUI newPriceText, oldPriceText;

	public void Call(int type) {
		fps_Controller.Activate(1f);
		gameObject.SetActive(true);
		// Types other than 0–2 activate the panel with no variant and leave the texts unchanged.
		switch (type) {
		case 0:
			typeOffer [0].SetActive (true);
			newPriceText.text = "+4000";
			oldPriceText.text = "+2000";
			break;
		case 1:
			typeOffer [1].SetActive (true);
			newPriceText.text = "+12000";
			oldPriceText.text = "+6000";
			break;
		case 2:
			typeOffer [2].SetActive (true);
			newPriceText.text = "+28000";
			oldPriceText.text = "+14000";
			break;
		}
	}
		
	public void Close() {
		GetComponent<Animator>().SetBool("show", false);
		fps_Controller.Activate(1f);
	}
}

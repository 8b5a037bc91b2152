/*
 * Shows one of four tier badges (0 bronze, 1 silver, 2 gold, 3 brill) and makes the sign visible;
 * Disable hides every badge and the sign itself.
 */
using UnityEngine;

public class TowerInterfaceLevelUpSign : MonoBehaviour {

	
	public GameObject starsBronzeGameObject;
	public GameObject starsSilverGameObject;
	public GameObject starsGoldGameObject;
	public GameObject starsBrillGameObject;


	public void Activate(int type) {

		// Every badge is cleared first so at most one stays active; a type outside 0–3 leaves all
		// badges hidden while the sign is still shown.
		starsBronzeGameObject.SetActive(false);
		starsSilverGameObject.SetActive(false);
		starsGoldGameObject.SetActive(false);
		starsBrillGameObject.SetActive(false);

		switch (type)
		{
				case 0:
					starsBronzeGameObject.SetActive(true);
					break;
				case 1:
					starsSilverGameObject.SetActive(true);
					break;
				case 2:
					starsGoldGameObject.SetActive(true);
					break;
				case 3:
					starsBrillGameObject.SetActive(true);
					break;
		}

		gameObject.SetActive(true);
	}

	public void Disable() {

		starsBronzeGameObject.SetActive(false);
		starsSilverGameObject.SetActive(false);
		starsGoldGameObject.SetActive(false);
		starsBrillGameObject.SetActive(false);

		gameObject.SetActive(false);

	}

}

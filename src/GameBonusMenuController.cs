/*
 * Runs the in-game bonus shop, where the player spends shop currency or watches a rewarded ad to
 * get a life, money, damage or speed bonus. On enable it pauses the game, and on disable it
 * resumes the game unless play was already showing. Base prices and values are read from bundled
 * XML, and each purchase or finished ad doubles that bonus's price. The buy counters are written
 * to prefs by AutoSaveValues and read back by LoadParametrs, which reapplies the doublings.
 * LoadParametrs and OnEnable share the isLoadParametr guard, so whichever runs first does the XML
 * load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.Advertisements;
using TMPro;
using System.Globalization;

public class GameBonusMenuController : MonoBehaviour
{
	/// <summary>
	/// Set to true while the menu is enabled; Update uses it to decide whether Escape should close
	/// the menu.
	/// </summary>
	public static bool IsShow=false;

	public Camera cam;

	public game_interface gameInterface; 

	public TextMeshProUGUI magazineMoneyText;
	private int magazineMoney;

	private bool firstTouch = true;

	/// <summary>
	/// Decided on each enable. If gameInterface.play is already active at that moment, closing the
	/// menu leaves the game paused.
	/// </summary>
	private bool isNeedPlayAfterClose = true;

	/// <summary>
	/// Set by whichever of LoadParametrs or OnEnable runs first. If OnEnable gets there first,
	/// LoadParametrs does nothing, so the auto-save restore, the ad check and purchasing setup
	/// never run.
	/// </summary>
	private bool isLoadParametr = false;


	public BonusMenuRecomendButtonController recomendDonateButton;

	public void LoadParametrs()
	{
		// Bonus XML must load before the restore below, because UpdatePricesAfterAutoSave
		// multiplies entries of prices.
		if (!isLoadParametr) {
			LoadXMLbonusInfo ();
			LoadXMLdonateInfo ();



			magazineMoney = PrefManager.GetIntPref (PrefManager.MagazineMoney);
			magazineMoneyText.text = magazineMoney.ToString ();
			IsAdvertisementActive ();

			// Buy counters are restored only when an auto-saved level exists. Otherwise every
			// counter starts at zero and prices keep their XML base.
			if (PrefManager.HasPref (PrefManager.AutoSaveIdLevel)) {
				currentEarnLifeByBonus = PrefManager.GetIntPref (PrefManager.AutoSaveEarnLifeByBonus);
				if (PrefManager.HasPref (PrefManager.AutoSaveNumBuyBonusLife)) {
					numBuyLife = PrefManager.GetIntPref (PrefManager.AutoSaveNumBuyBonusLife);
					// Index 0 to 3 follows the order of bonus elements in the XML: life, money,
					// damage, speed.
					UpdatePricesAfterAutoSave (0, numBuyLife);
				} else {
					numBuyLife = 0;
				}

				if (PrefManager.HasPref (PrefManager.AutoSaveNumBuyBonusMoney)) {
					numBuyMoney = PrefManager.GetIntPref (PrefManager.AutoSaveNumBuyBonusMoney);
					UpdatePricesAfterAutoSave (1, numBuyMoney);
				} else {
					numBuyMoney = 0;
				}

				if (PrefManager.HasPref (PrefManager.AutoSaveNumBuyBonusDamage)) {
					numBuyDamage = PrefManager.GetIntPref (PrefManager.AutoSaveNumBuyBonusDamage);
					UpdatePricesAfterAutoSave (2, numBuyDamage);
				} else {
					numBuyDamage = 0;
				}
				if (PrefManager.HasPref (PrefManager.AutoSaveNumBuyBonusSpeed)) {
					numBuySpeed = PrefManager.GetIntPref (PrefManager.AutoSaveNumBuyBonusSpeed);
					UpdatePricesAfterAutoSave (3, numBuySpeed);
				} else {
					numBuySpeed = 0;
				}
			} else {
				currentEarnLifeByBonus = 0;
				numBuyLife = 0;
				numBuyMoney = 0;
				numBuyDamage = 0;
				numBuySpeed = 0;
			}
			GetComponent<Purchaser> ().InitializePurchasing ();
			isLoadParametr = true;
		}
	}


	void OnEnable ()
	{
		if (!isLoadParametr) {
			LoadXMLbonusInfo ();
			LoadXMLdonateInfo ();



			magazineMoney = PrefManager.GetIntPref (PrefManager.MagazineMoney);
			magazineMoneyText.text = magazineMoney.ToString ();

			isLoadParametr = true;
		}
		IsShow = true;
		firstTouch = true;

		// An active play control at open time means closing should not resume the game.
		if (gameInterface.play.gameObject.activeSelf) {
			isNeedPlayAfterClose = false;
		}
		else {
			isNeedPlayAfterClose = true;
		}
		// Pauses unconditionally; OnDisable resumes only when isNeedPlayAfterClose is true.
		gameInterface.pauseGame ();
	}

	void OnDisable()
	{
		IsShow = false;
		if (isNeedPlayAfterClose) {
			gameInterface.playGame ();
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && IsShow)
		{
			// Deactivating the object is what triggers OnDisable and the optional resume.
			CloseMenu ();
		}
	}

	public void CloseMenu()
	{
		gameObject.SetActive (false);
	}

	//ANIMATE MAGAZINE////////////////

	public Animator bonusMenuAnimator;

	public void SwitchMagazine()
	{
		// Flips the animator's showDonate flag between the bonus view and the donate view.
		if (!bonusMenuAnimator.GetBool ("showDonate")) {
			bonusMenuAnimator.SetBool ("showDonate", true);
		} else {
			bonusMenuAnimator.SetBool ("showDonate", false);
		}
	}

	//DONATE

	public List<int> valuesDonate;
	public List<float> pricesDonate;
	public List<GameBonusMagazineItem> itemDonate;

	private void LoadXMLdonateInfo()
	{
		// Each donateItem needs integer value and decimal price attributes; a missing or malformed
		// attribute makes Parse throw.
		TextAsset textAsset = (TextAsset)Resources.Load("magazine_info/donate",typeof(TextAsset));
		XmlDocument mapInfo= new XmlDocument();
		mapInfo.LoadXml(textAsset.text);

		valuesDonate = new List<int>();
		pricesDonate = new List<float> ();

		foreach(XmlElement ve in mapInfo.SelectNodes("donate/donateItem"))
		{
			valuesDonate.Add(int.Parse(ve.GetAttribute("value")));
			// Invariant culture makes "0.99" parse the same on every device locale.
			pricesDonate.Add (float.Parse(ve.GetAttribute ("price"), CultureInfo.InvariantCulture));
			// Entries beyond the number of itemDonate slots are still stored but get no labels.
			if (pricesDonate.Count - 1 < itemDonate.Count) {
				itemDonate [pricesDonate.Count - 1].moneyText.text = (pricesDonate [pricesDonate.Count - 1] ).ToString ()+ "$";
				itemDonate [pricesDonate.Count - 1].valueText.text = "+" +valuesDonate [pricesDonate.Count - 1].ToString ();
			}
		}
	}

	/// <summary>
	/// Adds the given amount to the in-memory balance and refreshes the label only.
	/// </summary>
	public void UpdateAfterDonate(int price)
	{
		magazineMoney += price;
		magazineMoneyText.text = magazineMoney.ToString ();
	}


	//BONUS

	private List<int> values;
	private List<int> prices;
	public List<GameBonusMagazineItem> item;

	private void LoadXMLbonusInfo()
	{

		// Each bonus element is matched by position to an entry in item, so item must have at
		// least as many entries as the XML has bonuses or indexing throws.
		TextAsset textAsset = (TextAsset)Resources.Load("game_info/bonus_info",typeof(TextAsset));
		XmlDocument mapInfo= new XmlDocument();
		mapInfo.LoadXml(textAsset.text);

		values = new List<int>();
		prices = new List<int> ();

		float getAddPrice=1;
		if (PrefManager.HasPref (PrefManager.ExpirienceLevel)) {
			// Integer division makes the multiplier step up every 9 levels: level 20 gives 20/9 +
			// 1 = 3, so a base price of 50 becomes 150.
			getAddPrice = PrefManager.GetIntPref (PrefManager.ExpirienceLevel) / 9 + 1;
		}
		// Clamps the multiplier for negative stored levels, for example -20/9 + 1 = -1, which
		// becomes 1.
		if (getAddPrice < 1) {
			getAddPrice = 1;
		}
			

	

		foreach(XmlElement ve in mapInfo.SelectNodes("magazine_bonus/bonus"))
		{
			values.Add(int.Parse(ve.GetAttribute("value")));
			// The multiplier is truncated to an int before it scales the XML price.
			prices.Add (int.Parse(ve.GetAttribute ("price")) * (int)getAddPrice);

			item [prices.Count - 1].moneyPromoText.text = prices [prices.Count - 1] .ToString ();
			item [prices.Count - 1].moneyText.text = prices [prices.Count - 1] .ToString ();

			item [prices.Count - 1].valueAdText.text = "+" + values [prices.Count - 1].ToString ();
			item [prices.Count - 1].valueText.text = "+" + values [prices.Count - 1].ToString ();
			item [prices.Count - 1].valuePromoText.text = "+" + values [prices.Count - 1].ToString ();

		}
	}
		
	private void IsAdvertisementActive()
	{
		// Without initialized ads, every item shows its first child and hides its second.
		if (!Advertisement.isInitialized) {
			for (int i = 0; i < item.Count; i++) {
				item [i].transform.GetChild (0).gameObject.SetActive (true);
				item [i].transform.GetChild (1).gameObject.SetActive (false);
			}
		}
	}


	private void UpdatePricesAfterAutoSave(int idPrice, int numBuy)
	{
		// Reapplies one doubling per saved buy: base 50 with numBuy 3 gives 400. The int cast
		// overflows once 2^numBuy times the price passes int range.
		prices [idPrice] *= (int)Mathf.Pow (2, numBuy);
		item [idPrice].moneyPromoText.text = prices [idPrice].ToString ();
		item [idPrice].moneyText.text = prices [idPrice].ToString ();

		// After a restored purchase the item switches to the same child layout used when ads are
		// not initialized.
		if (numBuy > 0) {
			item [idPrice].transform.GetChild (0).gameObject.SetActive (true);
			item [idPrice].transform.GetChild (1).gameObject.SetActive (false);
		}
	}

	//LIFE
	private int numBuyLife;
	private int numBuyMoney;
	private int numBuyDamage;
	private int numBuySpeed;

	private int currentEarnLifeByBonus;
		
	/// <summary>
	/// Saves the counters that LoadParametrs reads back, together with the total lives gained from
	/// bonuses.
	/// </summary>
	public void AutoSaveValues()
	{
		PrefManager.SetPref (PrefManager.AutoSaveEarnLifeByBonus, currentEarnLifeByBonus);

		PrefManager.SetPref (PrefManager.AutoSaveNumBuyBonusLife, numBuyLife);
		PrefManager.SetPref (PrefManager.AutoSaveNumBuyBonusMoney, numBuyMoney);
		PrefManager.SetPref (PrefManager.AutoSaveNumBuyBonusDamage, numBuyDamage);
		PrefManager.SetPref (PrefManager.AutoSaveNumBuyBonusSpeed, numBuySpeed);
	}

	public void GetLiveForMoney()
	{
		// Each purchase doubles the price, so 100, then 200, then 400. The new balance is written
		// to prefs after each buy.
		if (magazineMoney >= prices [0]) {
			currentEarnLifeByBonus += values [0];
			// Life is added both to the live count and to earnLifeByBonus on interface_controller.
			interface_controller.life += values [0];
			interface_controller.setLife ();
			interface_controller.earnLifeByBonus += values [0];
			magazineMoney -= prices [0];
			prices [0] *= 2;
			magazineMoneyText.text = magazineMoney.ToString ();

			item [0].moneyPromoText.text = prices [0].ToString ();
			item [0].moneyText.text = prices [0].ToString ();
			PrefManager.SetPref (PrefManager.MagazineMoney, magazineMoney);

			numBuyLife++;
		}
		else {
			// When the balance is too low, the recommend-donate button is shown with the needed
			// price.
			recomendDonateButton.Activate (prices [0]);
		}
	}

	public void ShowPromoForLife()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultForLife;
		// The reward comes only through the callback below, and only for a Finished result.
		Advertisement.Show ("rewardedVideo",options);
	}

	private void HandleShowResultForLife(ShowResult result)
	{
		switch (result) 
		{
		// A watched ad grants the bonus and doubles its price like a purchase, but it takes no
		// shop currency. It also counts toward numBuyLife and NumWatchAD.
		case ShowResult.Finished:
			{
				currentEarnLifeByBonus += values [0];
				interface_controller.life += values [0];
				interface_controller.setLife ();
				interface_controller.earnLifeByBonus += values [0];
				prices [0] *= 2;

				item [0].moneyPromoText.text = prices [0].ToString ();
				item [0].moneyText.text = prices [0].ToString ();

				PrefManager.SetPref (PrefManager.NumWatchAD, PrefManager.GetIntPref (PrefManager.NumWatchAD)+1);

				numBuyLife++;
				break;
			}
		// Skipped and Failed grant nothing and leave the price unchanged.
		case ShowResult.Skipped:
				
			break;

		case ShowResult.Failed:
			
			break;
		}
	}

	public void GetMoneyForMoney()
	{
		if (magazineMoney >= prices [1]) {
			// setMoney receives the new total, which is the current money plus the bonus value.
			interface_controller.setMoney (values [1] + interface_controller.money);
			magazineMoney -= prices [1];
			prices [1] *= 2;
			magazineMoneyText.text = magazineMoney.ToString ();

			item [1].moneyPromoText.text = prices [1].ToString ();
			item [1].moneyText.text = prices [1].ToString ();
			PrefManager.SetPref (PrefManager.MagazineMoney, magazineMoney);

			numBuyMoney++;
		}
		else {
			recomendDonateButton.Activate (prices [1]);
		}
	}

	public void ShowPromoForMoney()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultForMoney;
		Advertisement.Show ("rewardedVideo",options);
	}

	/// <summary>
	/// Same reward rules as the life ad, applied to the money bonus at index 1.
	/// </summary>
	private void HandleShowResultForMoney(ShowResult result)
	{
		switch (result) 
		{
		case ShowResult.Finished:
			{
				interface_controller.setMoney (values [1] + interface_controller.money);
				prices [1] *= 2;

				item [1].moneyPromoText.text = prices [1].ToString ();
				item [1].moneyText.text = prices [1].ToString ();

				PrefManager.SetPref (PrefManager.NumWatchAD, PrefManager.GetIntPref (PrefManager.NumWatchAD)+1);

				numBuyMoney++;
				break;
			}
		case ShowResult.Skipped:

			break;

		case ShowResult.Failed:

			break;
		}
	}

	public void GetDamageForMoney()
	{
		if (magazineMoney >= prices [2]) {
			// The damage effect itself is applied by the item's GetSomething.
			item [2].GetSomething ();
			magazineMoney -= prices [2];
			prices [2] *= 2;
			magazineMoneyText.text = magazineMoney.ToString ();

			item [2].moneyPromoText.text = prices [2].ToString ();
			item [2].moneyText.text = prices [2].ToString ();
			PrefManager.SetPref (PrefManager.MagazineMoney, magazineMoney);

			numBuyDamage++;
		}
		else {
			recomendDonateButton.Activate (prices [2]);
		}
	}

	public void ShowPromoForDamage()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultForDamage;
		Advertisement.Show ("rewardedVideo",options);
	}

	/// <summary>
	/// Ad reward for damage: price doubling and counters as for the other ads.
	/// </summary>
	private void HandleShowResultForDamage(ShowResult result)
	{
		switch (result) 
		{
		case ShowResult.Finished:
			{
				item [2].GetSomething ();
				prices [2] *= 2;
				magazineMoneyText.text = magazineMoney.ToString ();

				item [2].moneyPromoText.text = prices [2].ToString ();
				item [2].moneyText.text = prices [2].ToString ();

				PrefManager.SetPref (PrefManager.NumWatchAD, PrefManager.GetIntPref (PrefManager.NumWatchAD)+1);

				numBuyDamage++;
				break;
			}
		case ShowResult.Skipped:

			break;

		case ShowResult.Failed:

			break;
		}
	}


	public void GetSpeedForMoney()
	{
		if (magazineMoney >= prices [3]) {
			
			// Speed uses the item at index 3, like its price and the saved counter.
			item [3].GetSomething ();
			magazineMoney -= prices [3];
			prices [3] *= 2;
			magazineMoneyText.text = magazineMoney.ToString ();

			item [3].moneyPromoText.text = prices [3].ToString ();
			item [3].moneyText.text = prices [3].ToString ();
			PrefManager.SetPref (PrefManager.MagazineMoney, magazineMoney);

			numBuySpeed++;
		}
		else {
			recomendDonateButton.Activate (prices [3]);
		}
	}

	public void ShowPromoForSpeed()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResultForSpeed;
		Advertisement.Show ("rewardedVideo",options);
	}

	/// <summary>
	/// Ad reward for speed, with the same doubling and counters as the other ads.
	/// </summary>
	private void HandleShowResultForSpeed(ShowResult result)
	{
		switch (result) 
		{
		case ShowResult.Finished:
			{
				
				item [3].GetSomething ();
				prices [3] *= 2;
				magazineMoneyText.text = magazineMoney.ToString ();

				item [3].moneyPromoText.text = prices [3].ToString ();
				item [3].moneyText.text = prices [3].ToString ();

				PrefManager.SetPref (PrefManager.NumWatchAD, PrefManager.GetIntPref (PrefManager.NumWatchAD)+1);

				numBuySpeed++;

				break;
			}
		case ShowResult.Skipped:

			break;

		case ShowResult.Failed:

			break;
		}
	}


}

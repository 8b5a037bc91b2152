/*
 * Recommends a donation pack for a price, shows it through the animator's "show" flag, and buys it
 * when asked. Call picks the first of five packs, checked in index order, whose value is at least
 * the price.
 */
using UnityEngine;
using TMPro;

public class MagazineRecomendButtonController : MonoBehaviour {
	public MagazineDonateController magazineDonate;

	public TextMeshProUGUI priceText, valueText;

	private int idConsumable;
	public Purchaser purchaser;

    public GameObject raycastBlocker;


	public void Call(int price) {
		fps_Controller.Activate(1f);
        raycastBlocker.SetActive(true);
		// For example, with valuesDonate 100, 500, 1000, … and a price of 300, index 0 fails and
		// index 1 is chosen. A price above all five values leaves -1, and the panel is not shown.
		idConsumable = -1;
		if (price <= magazineDonate.valuesDonate[0]) {
			idConsumable = 0;
		} else if (price <= magazineDonate.valuesDonate[1]) {
			idConsumable = 1;
		} else if (price <= magazineDonate.valuesDonate[2]) {
			idConsumable = 2;
		} else if (price <= magazineDonate.valuesDonate[3]) {
			idConsumable = 3;
		} else if (price <= magazineDonate.valuesDonate[4]) {
			idConsumable = 4;
		}
		if (idConsumable != -1) {
			priceText.text = magazineDonate.pricesDonate[idConsumable].ToString() + "$";
			valueText.text = "+" + magazineDonate.valuesDonate[idConsumable].ToString();
			GetComponent<Animator>().SetBool("show", true);
		}

	}

	public void Buy() {
		Debug.Log("MagazineRecomendButtonControllertBuy");
		Close();
		// Close runs first. A purchase is only attempted when Call found a pack.
		if (idConsumable != -1) {
			purchaser.BuyConsumable(idConsumable);
		}
	}

	public void Close() {
		fps_Controller.Activate(1f);
		GetComponent<Animator>().SetBool("show", false);
        raycastBlocker.SetActive(false);
	}

    void Update () {
        // Escape closes the panel the same way as the close button.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            Close ();
        }
    }
}

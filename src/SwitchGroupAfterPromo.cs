/*
 * Switch hides the promo group and shows the no-promo group.
 */
using UnityEngine;

public class SwitchGroupAfterPromo : MonoBehaviour
{
	public GameObject promoGroup;
	public GameObject noPromoGroup;
	
	public void Switch()
	{
		promoGroup.SetActive(false);
		noPromoGroup.SetActive(true);
	}
}

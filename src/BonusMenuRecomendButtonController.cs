using TMPro;
using UnityEngine;

/// <summary>
/// The in-level twin of MagazineRecomendButtonController: short of shop coins, it offers the
/// smallest donate pack that covers the missing price.
/// </summary>
public class BonusMenuRecomendButtonController : MonoBehaviour
{
    public GameBonusMenuController bonusMenu;
    public TextMeshProUGUI priceText, valueText;
    public Purchaser purchaser;
    private int idConsumable;

    /// <summary>
    /// valuesDonate must be ascending; with no pack large enough nothing is offered.
    /// </summary>
    public void Activate(int price)
    {
        fps_Controller.Activate(1f);
        idConsumable = -1;
        if (price <= bonusMenu.valuesDonate[0])
            idConsumable = 0;
        else if (price <= bonusMenu.valuesDonate[1])
            idConsumable = 1;
        else if (price <= bonusMenu.valuesDonate[2])
            idConsumable = 2;
        else if (price <= bonusMenu.valuesDonate[3])
            idConsumable = 3;
        else if (price <= bonusMenu.valuesDonate[4])
            idConsumable = 4;
        if (idConsumable != -1)
        {
            priceText.text = bonusMenu.pricesDonate[idConsumable].ToString() + "$";
            valueText.text = "+" + bonusMenu.valuesDonate[idConsumable].ToString();
            GetComponent<Animator>().SetBool("show", true);
        }
    }

    public void Buy()
    {
        Close();
        if (idConsumable != -1)
        {
            purchaser.BuyConsumable(idConsumable);
        }
    }

    public void Close()
    {
        fps_Controller.Activate(1f);
        GetComponent<Animator>().SetBool("show", false);
    }
}

/*
 * A shop item holding text and object references, whose click forwards to an optional special
 * bonus button.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Purchasing;

public class GameBonusMagazineItem : MonoBehaviour
{

    public TextMeshProUGUI valuePromoText;
    public TextMeshProUGUI valueText;
    public TextMeshProUGUI valueAdText;
    public TextMeshProUGUI moneyPromoText;
    public TextMeshProUGUI moneyText;
    public SpecialBonusButton bonus;
    public GameObject adGameObject;
    public GameObject noAdGameObject;

    void Start()
    {
    }

    public void GetSomething()
    {
        // With no bonus assigned, the click does nothing.
        if (bonus != null)
        {
            bonus.Add();
        }
    }

}

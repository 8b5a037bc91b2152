/*
 * Loads the donate XML into parallel lists of amounts and prices and writes their texts into the
 * matching item slots. SetXpItems shows one of three experience items chosen by the stored level.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using TMPro;
using System.Globalization;

public class MagazineDonateController : MonoBehaviour
{
    public List<int> valuesDonate;
    public List<float> pricesDonate;
    public List<GameBonusMagazineItem> itemDonate;
    public List<GameObject> xpItemDonate;

    public void LoadXMLdonateInfo()
    {
        XmlDocument xmlDoc = new XmlDocument();

        TextAsset textAsset = (TextAsset)Resources.Load("magazine_info/donate", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        valuesDonate = new List<int>();
        pricesDonate = new List<float>();
        foreach (XmlElement node in xmlDoc.SelectNodes("donate/donateItem"))
        {
            valuesDonate.Add(int.Parse(node.GetAttribute("value")));
            pricesDonate.Add(float.Parse(node.GetAttribute("price"), CultureInfo.InvariantCulture));
            // Only entries that have a slot are displayed; extra entries stay in the lists.
            // Example: the third entry, index 2, needs at least three items.
            if (pricesDonate.Count - 1 < itemDonate.Count)
            {
                // float.ToString uses the current culture, so 4.99 may show as "4,99$".
                itemDonate[pricesDonate.Count - 1].moneyText.text = pricesDonate[pricesDonate.Count - 1].ToString() + "$";
                itemDonate[pricesDonate.Count - 1].valueText.text = "+" + valuesDonate[pricesDonate.Count - 1].ToString();
            }
        }
    }

    public void SetXpItems()
    {
        int xp = PrefManager.GetIntPref(PrefManager.ExpirienceLevel);
        // The bands are below 5, 5–9 and 10 or more, so xp 7 shows the second item; the list needs
        // at least three entries.
        if ( xp < 5)
        {
            xpItemDonate[0].SetActive(true);
            xpItemDonate[1].SetActive(false);
            xpItemDonate[2].SetActive(false);
        }
        else if(xp < 10)
        {
            xpItemDonate[0].SetActive(false);
            xpItemDonate[1].SetActive(true);
            xpItemDonate[2].SetActive(false);
        } else
        {
            xpItemDonate[0].SetActive(false);
            xpItemDonate[1].SetActive(false);
            xpItemDonate[2].SetActive(true);
        }
    }


}

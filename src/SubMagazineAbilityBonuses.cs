using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop page of ability bonuses: charges of the in-level special bonuses (double damage, double
/// attack speed), one button each, priced by the magazine file's subMagazineBonus row.
/// </summary>
public class SubMagazineAbilityBonuses : MonoBehaviour
{
    public List<SubMagazineBonusButton> bonusButtons;

    public void SetParametrs(List<int> prices)
    {
        for (int i = 0; i < bonusButtons.Count; i++)
        {
            bonusButtons[i].SetPrice(prices[i]);
        }
    }
}

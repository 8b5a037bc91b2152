/*
 * Runs the player upgrade tab. Each upgrade has an increase, a base price and a step cap from
 * MagazineBonusParametrs, and the number of steps bought is saved in PlayerSteps prefs.
 * SetParametrs loads the steps, derives the current bonuses and prices from them, and fills the
 * labels. IncreaseBonus buys one step, updates both values in place and saves them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubMagazinePlayerAbilityController : MonoBehaviour
{
    private List<MagazineBonusParametrs> parametrs;

    public List<Text> bonusText;
    public List<Text> pricesText;

    public Text magazineName;
    public Text thisMagazineName;

    private List<int> bonuses;
    private List<int> bonusePrices;
    private List<int> steps;

    public MagazineController magazine;

    /// <summary>
    /// Price multiplier per step once idStepsWithCoef steps are bought; before that, each step
    /// doubles the price.
    /// </summary>
    private float coefAfterSteps = 1.2f;
    private int idStepsWithCoef = 4;

    private void OnEnable()
    {
        thisMagazineName.GetComponent<Localization>().Init();
        magazineName.text = thisMagazineName.text;
        magazineName.font = thisMagazineName.font;
    }

    /// <summary>
    /// Reads one step count per price label and seeds 0 in prefs for a missing entry, so parametrs
    /// must not have more entries than pricesText.
    /// </summary>
    private void LoadSteps()
    {
        steps = new List<int>();

        for (int i = 0; i < pricesText.Count; i++)
        {
            if (PrefManager.HasPref(PrefManager.PlayerSteps, i))
            {
                steps.Add(PrefManager.GetIntPref(PrefManager.PlayerSteps, i));
            }
            else
            {
                steps.Add(0);
                PrefManager.SetPref(PrefManager.PlayerSteps, i, 0);
            }
        }
    }

    private void LoadBonuses()
    {
        bonuses = new List<int>();
        bonusePrices = new List<int>();

        for (int i = 0; i < parametrs.Count; i++)
        {
            // The bonus is rebuilt from steps as increase times steps, so increase 5 at 3 steps
            // gives 15.
            bonuses.Add(parametrs[i].increase * steps[i]);

            // Price in closed form: base times 2 to the steps up to 4 steps, then base times 16
            // times 1.2 for each further step. Example with base 100: 100, 200, 400, 800, 1600,
            // then 1920 and 2304.
            if (steps[i] <= idStepsWithCoef)
            {
                bonusePrices.Add((int)(parametrs[i].price * Mathf.Pow(2.0f, steps[i])));
            }
            else
            {
                bonusePrices.Add((int)(parametrs[i].price * Mathf.Pow(2.0f, idStepsWithCoef) * Mathf.Pow(coefAfterSteps, steps[i] - idStepsWithCoef)));
            }
        }
    }

    public void IncreaseBonus(int id)
    {
        // Buys only below the step cap and when MagazineController.SetMoneyText returns true for
        // the current price.
        if (steps[id] < parametrs[id].steps && MagazineController.SetMoneyText(bonusePrices[id]))
        {
            bonuses[id] += parametrs[id].increase;

            // Checked before steps grows, so the purchase that reaches 4 steps still doubles the
            // price and later ones use 1.2, matching LoadBonuses.
            if (steps[id] < idStepsWithCoef)
            {
                bonusePrices[id] *= 2;
            }
            else
            {
                bonusePrices[id] = (int)(bonusePrices[id] * coefAfterSteps);
            }

            steps[id] += 1;
            PrefManager.SetPref(PrefManager.PlayerSteps, id, steps[id]);
            PrefManager.SetPref(PrefManager.PlayerBonus, id, bonuses[id]);
            SetBonusText();
            SetPricesText();
        }
    }

    private void SetBonusText()
    {
        for (int i = 0; i < bonusText.Count; i++)
        {
            if (steps[i] < parametrs[i].steps)
            {
                // Shows the bonus the next step would give: increase 5 at 2 steps shows "+ 15%".
                bonusText[i].text = "+ " + (bonuses[i] + parametrs[i].increase) + "%";
            }
            else
            {
                bonusText[i].text = "- MAX";
            }
        }
    }

    private void SetPricesText()
    {
        for (int i = 0; i < pricesText.Count; i++)
        {
            if (steps[i] < parametrs[i].steps)
            {
                pricesText[i].text = bonusePrices[i].ToString();
            }
            else
            {
                pricesText[i].text = "-";
            }
        }
    }

    private void SaveBaseText()
    {
        for (int i = 0; i < bonusText.Count; i++)
        {
        }
    }

    public void SetParametrs(List<MagazineBonusParametrs> parametrs)
    {
        this.parametrs = parametrs;
        // Steps must be loaded before LoadBonuses, which reads them.
        LoadSteps();
        LoadBonuses();
        SaveBaseText();
        SetBonusText();
        SetPricesText();
    }
}

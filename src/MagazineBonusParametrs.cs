/*
 * Holds three integers describing a bonus: its increase, its price and its steps.
 */
using UnityEngine;

public class MagazineBonusParametrs : MonoBehaviour
{
    public int increase, price, steps;

    public MagazineBonusParametrs(int increase, int price, int steps)
    {
        this.increase = increase;
        this.price = price;
        this.steps = steps;
    }
}

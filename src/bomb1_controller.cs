/*
 * Bomb variant whose fire deals its damage through enemies_controller on each target hit; Bang
 * spawns an explosion at its first child and deactivates the bomb.
 */
using UnityEngine;

public class bomb1_controller : bomb_controller
{
    public override void init(int type)
    {
        base.init(type);
    }

    protected override void fire(Transform tank)
    {
        tank.GetComponent<enemies_controller>().SetDamage(damage);
    }

    private void Bang()
    {
        level_factory.createBang(transform.GetChild(0).position, BangController.idMidleStart, BangController.idBigStart, 80f);
        gameObject.SetActive(false);
    }
}

/*
 * Damages the current target directly on every shot. fire resets the cooldown and triggers one gun
 * in turn, or all guns when isOneTimeShoot is set. It then applies damage to targetController,
 * spawns a bang when SetDamage returns true, and switches on the effect objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class tower0_controller : tower_controller
{
    public List<Tower_0_0_gun_controller> guns;

    int currentTool;

    private void Awake()
    {
        currentTool = 0;
    }
    public override void init(int type, int level)
    {
        base.init(type, level);
        // At level 0, type 0 adds 3 to level_loader.needBangs[0] and type 3 adds 1; other types
        // and levels leave it alone.
        if (level == 0)
        {
            if (type == 0)
                level_loader.needBangs[0] = level_loader.needBangs[0] + 3f;
            if (type == 3)
                level_loader.needBangs[0] = level_loader.needBangs[0] + 1;
        }

    }
    public float sizeBang;
    protected override void fire()
    {
        // The cooldown is the inverse of the fire rate, so a vFire of 2 gives 0.5 seconds.
        timeShoot = 1f / vFire;
        if (isOneTimeShoot == false)
        {
            guns[currentTool].Fire();
            // Round robin: with three guns the index runs 0, 1, 2, 0, so each shot uses the next
            // barrel.
            if (currentTool < guns.Count - 1)
                currentTool++;
            else
                currentTool = 0;
        }
        else
        {
            for(int a=0;a<guns.Count;a++)
                guns[a].Fire();
        }

        if (isNeedkShip == false)
        {
            CountExpirience(damage);
           if (targetController.SetDamage(damage))
            {
                level_factory.createBang(targetTransform.position, BangController.idMiniStart, BangController.idMidleStart, sizeBang);
            }
        }
        else
        {
            CountExpirience(damage);
            // The hit is multiplied by kShip, but experience still counts the unscaled damage.
            if (targetController.SetDamage(kShip* damage))
            {
                level_factory.createBang(targetTransform.position, BangController.idMiniStart, BangController.idMidleStart, sizeBang);
            }
        }
        
        for (int a=0;a<effects.Count;a++)
        {
            if (effects[a] != null)
            {
                effects[a].SetActive(true);
            }
        }
    }
    public bool isOneTimeShoot = false;
}

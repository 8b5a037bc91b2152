/*
 * Runs a tower that attacks through one persistent flash. While playing, Update searches for a
 * target when there is none and otherwise calls attackTarget. It then ticks timers, pins the base
 * rotation to angTowerBase and resets the interface rotations to zeroQuaterion. fire sets the
 * cooldown and spawns a flash from toolTransform through level_factory only when none exists or
 * the current one starts elsewhere. Update hides and releases the flash once the target is lost.
 */
using UnityEngine;




public class tower5_controller : tower_controller
{
    Transform flash;
    public Transform toolTransform;


    /// <summary>
    /// Empty override, so the base version does not run for this tower.
    /// </summary>
    protected override void SetWarParametrsWithAbility()
    {
    }


    public override void ActivateBonus(Bonuses bonus)
    {
        switch (bonus)
        {
            case Bonuses.EnergyX2: 
                // Each activation doubles damage again; every other bonus is ignored here.
                damage *= 2;
                break;
        }
    }


    public override float getDamageAmount()
    {
        return damage / maxDamage;
    }


    public override float getDamage0Amount()
    {
        return damage0 / maxDamage;
    }


    public override float getDamageUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return (level_loader.towerParametrs[type][level + 1].damage * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100f)) / maxDamage;
        else return 0;
    }

    public override void init(int type, int level)
    {
        base.init(type, level);
        isOnlyDamageXpUpdate = true;
        // Adds 7 to level_loader.needFlash[0] only when initialised at level 0.
        if (level == 0)
            level_loader.needFlash[0] += 7;
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet,
        int price, int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience, float kShip)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price, 
            starsCurrent, levelXpDamage, levelXpSpeed, expirience, kShip);
    }

    protected override void Update()
    {
        if (GameParametrs.ISPLAY == true)
        {
            if (targetTransform == null)
            {
                // The flash is deactivated only here, when the target is gone; while a target
                // exists, firing reuses it.
                if (flash != null)
                    flash.gameObject.SetActive(false);
                flash = null;
                searchTarget();
            }
            else attackTarget();

            timeShootUpdate();

            towerBase.rotation = Quaternion.Euler(0, 0, angTowerBase);

            if (towerInterface != null)
            {
                towerInterface.transform.rotation = zeroQuaterion;
                towerInterfaceLevelUpSign.transform.rotation = zeroQuaterion;
            }
        }

        // Runs every frame, including while GameParametrs.ISPLAY is false.
        OnMouseDownNoCollider();
    }

    protected override void fire()
    {
        timeShoot = 1 / vFire;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
                effects[i].SetActive(true);
        }

        // The two createFlash calls in each branch differ only in the last argument, which mirrors
        // isNeedkShip. A flash whose from is still toolTransform is left running, so repeated fire
        // calls only reset timeShoot.
        if (flash == null)
        {
            if (isNeedkShip == false)
                flash = level_factory.createFlash(0, toolTransform,
               targetTransform, cashTransform, null,
                damage, vFire, sqR, 1, kShip,false);
            else
                flash = level_factory.createFlash(0, toolTransform,
              targetTransform, cashTransform, null,
               damage, vFire, sqR, 1, kShip,true);
        }
        else if (flash.GetComponent<flash_bullet>().from != toolTransform)
        {
            flash = null;
            if (isNeedkShip == false)
                flash = level_factory.createFlash(0, toolTransform,
             targetTransform, cashTransform, null,
              damage, vFire, sqR, 1, kShip,false);
            else
                flash = level_factory.createFlash(0, toolTransform,
             targetTransform, cashTransform, null,
              damage, vFire, sqR, 1, kShip,true);
        }
    }
}

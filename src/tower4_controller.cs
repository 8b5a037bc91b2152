/*
 * Drives a rotating rocket tower with several guns. Each frame attackTarget drops a target that
 * has left range or was deactivated; otherwise it turns toward the target and calls fire once
 * aimed within 3 degrees with the relevant cooldown spent. fire schedules the next cooldown and
 * turns on effects, then createRocket launches rockets through level_factory, either from one gun
 * in turn or from all guns together. init fills the per-gun lists these methods index, so it must
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;


public class tower4_controller : tower_controller
{
    /// <summary>
    /// One countdown per gun, in guns order. In alternating mode the current gun's entry gates its
    /// shot; otherwise only entry 0 is read.
    /// </summary>
    List<float> timeShootCur = new List<float>();


    public List<Tower_0_0_gun_controller> guns;
    List<Transform> gunsTransform;
    int currentTool;
    float minDeltaTimeShoot;

    public bool isOneShoot;//одновременный или поочередный выстрел(или все или по одному)

    public override void init(int type, int level)
    {
        base.init(type, level);
        if(isOneShoot==false) minDeltaTimeShoot = 0.15f;
        else minDeltaTimeShoot = 0;
        gunsTransform = new List<Transform>();
        for (int i = 0; i < guns.Count; i++)
        {
            gunsTransform.Add(guns[i].transform);
        }
        currentTool = 0;
        for (int i = 0; i < guns.Count; i++)
        {
            timeShootCur.Add(0);
        }

        // Adds to level_loader.needRockets[1] only when a level-0 tower of type 5 or 7 is
        // initialised.
        if (level == 0 && type == 5)
            level_loader.needRockets[1] += 5;
        if (level == 0 && type == 7)
            level_loader.needRockets[1] += 3;

        koefFirstSearch = 0.8f;
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, 
        float r, float damage, float vFire, float vBullet, int price, 
        int starsCurrent, int levelXpDamage, int levelXpSpeed,
        float expirience, float kShip)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price, starsCurrent, levelXpDamage, levelXpSpeed, expirience, kShip);
    }

    protected override void timeShootUpdate()
    {
        for (int i = 0; i < guns.Count; i++)
        {
            if (timeShootCur[i] > 0)
                timeShootCur[i] -= Time.deltaTime;
        }
    }

    protected override void fire()
    {
        if (isOneShoot==false)
        {
            // currentTool is still the gun firing now, because createRocket advances it
            // afterwards. Example with 3 guns and vFire 2: gun 0 fires and gun 1 waits 0.15 s, gun
            // 1 fires and gun 2 waits 0.15 s, then gun 2 fires and gun 0 waits 0.5 s.
            if (currentTool+1 == guns.Count)
                timeShootCur[0] = 1 / vFire;
            else timeShootCur[currentTool + 1] = minDeltaTimeShoot;
        }
        else
        {
            timeShootCur[0] = 1 / vFire;
        }
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
                effects[i].SetActive(true);
        }
        createRocket();
    }

    protected override void attackTarget()
    {
        if ((cashTransform.position - targetTransform.position).sqrMagnitude > sqR ||
            targetGameObject.activeSelf == false)
        {
            targetTransform = null;
            searchTarget();
        }
        else
        {
            // Atan2 gives -180..180, and shifting negatives by 360 puts the angle in 0..360, the
            // range eulerAngles.z reports, so the 3-degree tests compare like with like.
            float ang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * Mathf.Rad2Deg;
            if (ang < 0) ang += 360;
            // Turns at rotateSpeed degrees per second until within 3 degrees, then snaps exactly
            // onto the angle.
            if (Mathf.Abs(cashTransform.eulerAngles.z - ang) > 3)
                cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, ang), rotateSpeed * Time.deltaTime);
            else cashTransform.rotation = Quaternion.Euler(0, 0, ang);

            if (isOneShoot == false)
            {
                if (timeShootCur[currentTool] <= 0)
                {
                    if (Mathf.Abs(cashTransform.eulerAngles.z - ang) < 3)
                    {
                        fire();
                    }
                }
            }
            else 
            {
                if (timeShootCur[0] <= 0)
                {
                 if (Mathf.Abs(cashTransform.eulerAngles.z - ang) <3 ) 
                        {
                            fire();
                        }
                }
            }
        }
    }

    void createRocket()
    {
        if (isOneShoot == false)
        {
            CountExpirience(damage);
            guns[currentTool].Fire();
            level_factory.createRocket(1, gunsTransform[currentTool].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet, kShip,isNeedkShip, 1);
            if (currentTool == guns.Count - 1)
                currentTool = 0;
            else currentTool++;
        }
        else
        {
            for (int i = 0; i < guns.Count; i++)
            {
                // Experience is counted once per gun, so a volley from n guns adds n times the
                // damage.
                CountExpirience(damage);
                guns[i].Fire();
                level_factory.createRocket(1, gunsTransform[i].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet, kShip, isNeedkShip, 1);
            }
        }
    }




    public override float getDamageAmount()
    {
        // Scales per-gun damage by the gun count to give the tower's total relative to maxDamage.
        return (damage / maxDamage)*guns.Count;
    }

    public override float getDamage0Amount()
    {
        return (damage0 / maxDamage)*guns.Count;
    }

    public override float getDamageUpdateAmount()
    {
        // Applies the XP multiplier to the next level's table damage. Dividing and then
        // multiplying by guns.Count cancel, so the result is that damage times (1 +
        // percentIncreaseForOneXpUpdate * levelXpDamage / 100) over maxDamage; for example, 5 and
        // 10 give a multiplier of 1.5. At the last level it returns 0.
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return (level_loader.towerParametrs[type][level + 1].damage/guns.Count * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100f))/ maxDamage * guns.Count;
        else return 0;
    }

}

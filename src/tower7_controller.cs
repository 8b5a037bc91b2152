/*
 * Controls a multi-gun rocket tower that engages only targets within a ring. attackTarget drops a
 * target that is farther than sqR, closer than unRadiusValue or deactivated, and searches again.
 * Otherwise it turns toward the target and fires once aimed within 3 degrees with the cooldown
 * spent. Guns fire either in turn, 0.25 s apart with 1/vFire before the cycle restarts, or all at
 * once, each launching a rocket through level_factory and adding experience. init fills the
 * per-gun lists every other method indexes, so it must run first.
 */
using System.Collections.Generic;
using UnityEngine;


public class tower7_controller : tower_controller
{
    public List<Tower_0_0_gun_controller> guns;
    List<Transform> gunsTransform;
    int currentTool;
    float minDeltaTimeShoot;
    public bool isOneShoot;//одновременный или поочередный выстрел(или все или по одному)
    /// <summary>
    /// Read only in init, so a change affects only towers initialised afterwards; the default 150
    /// gives sqUr = 22500.
    /// </summary>
    public static float unRadiusValue = 150;
    float sqUr;

    /// <summary>
    /// Per-gun countdowns; in simultaneous mode only entry 0 is used.
    /// </summary>
    List<float> timeShootCur = new List<float>();

    public override void init(int type, int level)
    {
        base.init(type, level);
        if (isOneShoot == false) minDeltaTimeShoot = 0.25f;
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

        // Increments level_loader.needRockets[1] only for level-0 towers of type 5 or 7.
        if (level == 0 && type == 5)
            level_loader.needRockets[1] += 5;
        if (level == 0 && type == 7)
            level_loader.needRockets[1] += 3;

        koefFirstSearch = 0.8f;
        sqUr = unRadiusValue * unRadiusValue;
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, int price, int starsCurrent, int levelXpDamage, int levelXpSpeed,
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
        if (!isOneShoot)
        {
            // Runs before createRocket advances currentTool. With 2 guns and vFire 0.5, gun 0
            // fires and gun 1 waits 0.25 s, then gun 1 fires and gun 0 waits 2 s.
            if (currentTool + 1 == guns.Count)
                timeShootCur[0] = 1f / vFire;
            else timeShootCur[currentTool + 1] = minDeltaTimeShoot;
        }
        else
            timeShootCur[0] = 1 / vFire;

        for (int i = 0; i < effects.Count; i++)
            if (effects[i] != null)
                effects[i].SetActive(true);
        createRocket();
    }

    protected override void attackTarget()
    {
        // Keeps a target only while its squared distance lies between sqUr and sqR; with the
        // default, one that comes within 150 units is dropped.
        if ((cashTransform.position - targetTransform.position).sqrMagnitude > sqR ||
            (cashTransform.position - targetTransform.position).sqrMagnitude < sqUr ||
            targetGameObject.activeSelf == false)
        {
            targetTransform = null;
            searchTarget();
        }
        else
        {
            // Normalises the angle to 0..360 to match eulerAngles.z before the 3-degree tests.
            float ang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * Mathf.Rad2Deg;
            if (ang < 0)
                ang += 360;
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
                    if (Mathf.Abs(cashTransform.eulerAngles.z - ang) < 3)
                    {
                        fire();
                    }
                }
            }
        }
    }

    void createRocket()
    {
        if (!isOneShoot)
        {
            CountExpirience(damage);
            guns[currentTool].Fire();
            level_factory.createRocket(1, gunsTransform[currentTool].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet, kShip, isNeedkShip, 1);
            // Advances to the next gun, wrapping to 0 after the last.
            if (currentTool == guns.Count - 1)
                currentTool = 0;
            else currentTool++;
        }
        else
        {
            for (int i = 0; i < guns.Count; i++)
            {
                CountExpirience(damage);
                guns[i].Fire();
                level_factory.createRocket(1, gunsTransform[i].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet, kShip, isNeedkShip, 1);
            }
        }
    }

    public override float getDamageAmount()
    {
        // Total damage over all guns relative to maxDamage.
        return (damage / maxDamage) * guns.Count;
    }

    public override float getDamage0Amount()
    {
        return (damage0 / maxDamage) * guns.Count;
    }

    public override float getDamageUpdateAmount()
    {
        // Applies the XP multiplier to the next level's table damage, over maxDamage; the divide
        // and multiply by guns.Count cancel. Returns 0 at the last level.
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return (level_loader.towerParametrs[type][level + 1].damage / guns.Count * (1 + percentIncreaseForOneXpUpdate * levelXpDamage / 100f)) / maxDamage* guns.Count;
        else return 0;
    }
}

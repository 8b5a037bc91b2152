/*
 * Shoots rockets instead of damaging the target directly. Each fire triggers the current barrel,
 * launches a rocket from it carrying damage, speed and the ship settings, then moves on to the
 * next barrel.
 */
using UnityEngine;
using System.Collections.Generic;

public class tower1_controller : tower_controller
{
    public List<Tower_0_0_gun_controller> guns;
    List<Transform> gunsTransform;

    int currentTool;

    public override void init(int type, int level)
    {
        base.init(type, level);

        // fire and createRocket index this cache by currentTool, so init must run before the first
        // shot.
        gunsTransform = new List<Transform>();
        for (int a = 0; a < guns.Count; a++)
        {
            gunsTransform.Add(guns[a].transform);
        }

        if (level == 0)
            level_loader.needRockets[0] = level_loader.needRockets[0] + 3f;
    }

    private void Awake()
    {
        currentTool = 0;

    }
    protected override void fire()
    {
        timeShoot = 1f / vFire;

        guns[currentTool].Fire();

        // This must come before currentTool advances, so the rocket leaves from the barrel that
        // just fired.
        createRocket();
        if (currentTool < guns.Count - 1)
            currentTool++;
        else
            currentTool = 0;
        for (int a = 0; a < effects.Count; a++)
        {
            if (effects[a] != null)
            {
                effects[a].SetActive(true);
            }
        }
        
        // Experience is counted at launch with the full damage, with no link to the rocket's later
        // hit.
        CountExpirience(damage);
    }

    

    private void createRocket()
    {
        level_factory.createRocket(0, gunsTransform[currentTool].position, 
            cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet,
            kShip, isNeedkShip, 1);
    }
}

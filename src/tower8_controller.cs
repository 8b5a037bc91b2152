/*
 * Runs a carrier tower whose planes fly out after targets and fire rockets from their gun
 * children. init sizes the per-plane and per-gun lists. setParameters indexes those lists, so it
 * must come after init; it scatters the planes around the tower and sets each gun's firing
 * interval. While playing, Update searches targets for idle planes, moves armed planes toward
 * their targets and fires their guns on timers, steers idle planes back toward the tower, then
 * updates the interface.
 */
using System.Collections.Generic;
using UnityEngine;

public class tower8_controller : tower_controller
{
    /// <summary>
    /// Each plane's child transforms are its guns, and planesGunNum stores their counts.
    /// </summary>
    public List<Transform> planes;
    List<Transform> targetPlanes = new List<Transform>();
    List<bool> isNeedkShipPlanes = new List<bool>();
    /// <summary>
    /// Per-gun timers and thresholds, flattened plane by plane: index = plane * guns per plane +
    /// gun.
    /// </summary>
    List<float> deltaTimeGun = new List<float>();
    List<float> deltaTimeGun0 = new List<float>();
    public float planeSpeed, planeSpeedRotate;
    float tempAngMoveAttackTarget;
    float deltaTimePlanesGun = 0.05f, deltaTimeCurrentPlanesGun = 0.05f;
    int tempIdPlanesAttackTarget, tempIdGunAttackTarget;
    List<int> planesGunNum = new List<int>();

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet,
        int price, int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience, float kShip)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price, starsCurrent, levelXpDamage, levelXpSpeed, expirience, kShip);
        float tempAng = Random.Range(-90, 90);
        int curAng = 0;
        for (int i = 0; i < planes.Count; i++)
        {
            planes[i].localPosition = Vector3.zero;
            // Integer division spreads the planes evenly from a random base in -90..89, plus
            // jitter of -10..9 degrees; with 3 planes the offsets are 0, 120 and 240.
            planes[i].rotation = Quaternion.Euler(0, 0, tempAng + 360 / planes.Count * i + Random.Range(-10, 10));
            targetPlanes[i] = null;
            for (int j = 0; j < planesGunNum[i]; j++)
            {
                // Sets each gun's threshold; with vFire 2 and two planes of two guns each, the
                // thresholds are 0.5, 0.55, 0.55 and 0.6 s. Starting each timer at threshold + 1
                // lets every gun pass its first check.
                deltaTimeGun0[curAng] = i * deltaTimePlanesGun + j * deltaTimeCurrentPlanesGun + (1 / vFire);
                deltaTimeGun[curAng] = deltaTimeGun0[curAng] + 1;
                curAng++;
            }
        }
    }

    public override void init(int type, int level)
    {
        base.init(type, level);
        for (int i = 0; i < planes.Count; i++)
        {
            // Adds each plane's gun count only once per plane index.
            if (planesGunNum.Count == i)
                planesGunNum.Add(planes[i].childCount);
            for (int j = 0; j < planesGunNum[i]; j++)
            {
                deltaTimeGun0.Add(0);
                deltaTimeGun.Add(0);
            }
        }
        for (int i = 0; i < planes.Count; i++)
        {
            targetPlanes.Add(null);
            isNeedkShipPlanes.Add(false);
        }

        if (level == 0)
            level_loader.needRockets[2] += 6;
    }

    protected override void Update()
    {
        if (GameParametrs.ISPLAY == true)
        {
            searchTarget();
            attackTarget();
            WaitTarget();
            InterfaceUpdate();
        }

        OnMouseDownNoCollider();
    }

    void WaitTarget()
    {
        for (int i = 0; i < planes.Count; i++)
        {
            if (targetPlanes[i] == null)
            {
                // Computes the angle from the plane toward the tower. The plane keeps flying
                // forward while turning at planeSpeedRotate, so idle planes head back toward the
                // tower but never stop.
                float ang = Mathf.Atan2(cashTransform.position.y - planes[i].position.y, cashTransform.position.x - planes[i].position.x) * Mathf.Rad2Deg;
                planes[i].rotation = Quaternion.RotateTowards(planes[i].rotation, Quaternion.Euler(0, 0, ang), planeSpeedRotate * Time.deltaTime);
                planes[i].Translate(planeSpeed * Time.deltaTime, 0, 0);
            }
        }
    }

    protected override void searchTarget()
    {
        float minDist = 1e7f;
        // Throttles the scan: it runs only when the counter equals rateCountSearch0, and the
        // counter wraps to 0 after passing it, so with rateCountSearch0 = 3 the scan runs once
        // every 4 calls.
        if (rateCountSearch0 == rateCountSearch)
        {
            for (int i = 0; i < planes.Count; i++)
            {
                // Only planes without a target search, and nothing stops several planes from
                // taking the same target.
                if (targetPlanes[i] != null)
                    continue;

                if (isAirTypeTargetFind)
                {
                    minDist = 1e7f;
                    for (int j = 0; j < airOrder.Count; j++)
                    {
                        // Tries each road first with the first-search radius and then, if nothing
                        // was found, with the full radius r.
                        searchNearestOnRoad(plane_controller.currentRoadPlanes[(int)airOrder[j].x], i, rFirstSearch, sqRFirstSearch, false, ref minDist);
                        if (targetPlanes[i] == null)
                        {
                            minDist = 1e7f;
                            searchNearestOnRoad(plane_controller.currentRoadPlanes[(int)airOrder[j].x], i, r, sqR, false, ref minDist);
                        }
                        // A y of 0 stops at the first road that yields a target. Otherwise later
                        // roads are scanned too, and they can replace the target only with one
                        // closer to the plane.
                        if ((int)airOrder[j].y == 0 && targetPlanes[i] != null)
                            break;
                    }
                }

                // Ship roads are searched only when no air target was taken, and they pass true
                // for isShip.
                if (targetPlanes[i] == null)
                {
                    minDist = 1e7f;
                    for (int j = 0; j < shipOrder.Count; j++)
                    {
                        searchNearestOnRoad(ship_controller.currentRoadShips[(int)shipOrder[j].x], i, rFirstSearch, sqRFirstSearch, true, ref minDist);
                        if (targetPlanes[i] == null)
                        {
                            minDist = 1e7f;
                            searchNearestOnRoad(ship_controller.currentRoadShips[(int)shipOrder[j].x], i, r, sqR, true, ref minDist);
                        }
                        if ((int)shipOrder[j].y == 0 && targetPlanes[i] != null)
                            break;
                    }
                }

                if (targetPlanes[i] == null)
                {
                    minDist = 1e7f;
                    for (int j = 0; j < roadOrder.Count; j++)
                    {
                        searchNearestOnRoad(tank_controller.currentRoadTanks[(int)roadOrder[j].x], i, rFirstSearch, sqRFirstSearch, false, ref minDist);
                        if (targetPlanes[i] == null)
                        {
                            minDist = 1e7f;
                            searchNearestOnRoad(tank_controller.currentRoadTanks[(int)roadOrder[j].x], i, r, sqR, false, ref minDist);
                        }
                        if ((int)roadOrder[j].y == 0 && targetPlanes[i] != null)
                            break;
                    }
                }
            }
        }
        rateCountSearch++;
        if (rateCountSearch > rateCountSearch0)
            rateCountSearch = 0;
    }

    void searchNearestOnRoad(List<Transform> road, int planeId, float rAxis, float sqRadius, bool isShip, ref float minDist)
    {
        for (int k = road.Count - 1; k >= 0; k--)
        {
            Transform target = road[k];
            if (target == null)
                continue;
            // Judges eligibility from the tower, with a cheap per-axis box test before the squared
            // distance, but measures nearness from the plane.
            if (Mathf.Abs(target.position.x - cashTransform.position.x) < rAxis &&
                Mathf.Abs(target.position.y - cashTransform.position.y) < rAxis &&
                (cashTransform.position - target.position).sqrMagnitude < sqRadius)
            {
                float dist = (planes[planeId].position - target.position).sqrMagnitude;
                if (dist < minDist)
                {
                    minDist = dist;
                    targetPlanes[planeId] = target;
                    // Each plane keeps whether its own target is a ship.
                    isNeedkShipPlanes[planeId] = isShip;
                }
            }
        }
    }

    protected override void attackTarget()
    {
        for (int i = 0; i < targetPlanes.Count; i++)
        {
            if (targetPlanes[i] != null)
            {
                // Drops targets by their distance from the tower, not from the plane.
                if ((cashTransform.position - targetPlanes[i].position).sqrMagnitude > sqR ||
                    targetPlanes[i].gameObject.activeSelf == false)
                    targetPlanes[i] = null;
            }
        }
        for (int i = 0; i < planes.Count; i++)
        {
            if (targetPlanes[i] != null)
            {
                tempAngMoveAttackTarget = Mathf.Atan2(targetPlanes[i].position.y - planes[i].position.y, targetPlanes[i].position.x - planes[i].position.x) * Mathf.Rad2Deg;
                planes[i].rotation = Quaternion.RotateTowards(planes[i].rotation, Quaternion.Euler(0, 0, tempAngMoveAttackTarget), planeSpeedRotate * Time.deltaTime);
                planes[i].Translate(planeSpeed * Time.deltaTime, 0, 0);
            }
        }
        for (int i = 0; i < deltaTimeGun0.Count; i++)
        {
            deltaTimeGun[i] += Time.deltaTime;
            if (deltaTimeGun[i] > deltaTimeGun0[i])
            {
                // Maps the flat index to a plane and gun using the first plane's gun count, which
                // is correct only when every plane has that many guns; with 3 guns each, index 7
                // is plane 2, gun 1.
                tempIdPlanesAttackTarget = i / planesGunNum[0];
                tempIdGunAttackTarget = i % planesGunNum[0];
                if (targetPlanes[tempIdPlanesAttackTarget] != null)
                {
                    level_factory.createRocket(2,
                        planes[tempIdPlanesAttackTarget].GetChild(tempIdGunAttackTarget).position,
                        planes[tempIdPlanesAttackTarget].rotation.eulerAngles.z,
                        targetPlanes[tempIdPlanesAttackTarget], damage, vBullet, kShip,isNeedkShipPlanes[tempIdPlanesAttackTarget], -1);
                    CountExpirience(damage);
                }
                // The timer resets even when the plane has no target, so that shot is skipped
                // rather than held.
                deltaTimeGun[i] = 0;
            }
        }
    }
}

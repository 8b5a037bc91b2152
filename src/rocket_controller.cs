/*
 * Base for pooled rockets. Init caches the transform, parents the rocket under the group for its
 * type, sets up the trails and leaves the rocket inactive; Refresh then relaunches it from a
 * barrel with a target, speed and damage. The subclasses here move it in Update and call
 * collideTarget, which on contact deactivates it and hands over to the bang they override.
 * findNewTarget and multiDamage scan the static tank, ship and plane lists, and the trails are
 * switched with the rocket's visibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class rocket_controller : MonoBehaviour
{
    protected int type;
    protected float v;//скорость полёта снаряда
    protected float r;//максимальная дистанция наведения

    protected float damage;
    protected float sqR;
    protected Transform cashTransform;
    protected Transform targetTransform;
    protected GameObject targetGameObject;
    public bool isAirTypeTargetFind;

    private enemies_controller enemy_controller;
    protected int distCollide;
    public int distCollideRoot;
    public List<Transform> trail;
    public int idTrail;
    private time_life timer;
    protected bool isNeedkShip;
    private Transform currentSearchTransform;
    private float min;
    private bool isFind;
    private float distFindNewTarget;

    public virtual void Init(int type)
    {
        // Init must run before Refresh and the searches, which rely on cashTransform and timer set
        // here.
        cashTransform = transform;
        this.type = type;

        // The type index selects a child of the rockets root, so that root needs more than type
        // children.
        transform.parent = level_factory.rockets.GetChild(type);

        //кол-во бомб, для создания при попадании, зависит от сложности миссии
        for (int k = 1; k < level_factory.bangs.childCount; k++)
            level_loader.needBangs[k]++;

        // distCollide keeps the square of distCollideRoot, while the contact tests below compare
        // each axis against distCollideRoot itself.
        distCollide = distCollideRoot * distCollideRoot;
        timer = cashTransform.GetComponent<time_life>();

        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().Init(idTrail);


        // Starts inactive so the rocket waits in its pool until Refresh activates it.
        gameObject.SetActive(false);
    }

    public virtual void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0, float kShip,
        bool isNeedkShip,
        int horizontalDirection)
    {
        cashTransform.gameObject.SetActive(true);

        // posCorrection is (0, 0, 1), so only depth shifts: horizontalDirection = 1 lowers z by
        // one and -1 raises it by one, while x and y come straight from pos.
        cashTransform.position = pos - horizontalDirection * posCorrection;//позиция ствола корабля
        cashTransform.rotation = Quaternion.Euler(0, 0, ang); //поворот на цель

        targetTransform = newTarget;
        // newTarget must not be null, since its gameObject and enemies_controller are read
        // straight away.
        targetGameObject = targetTransform.gameObject;
        enemy_controller = targetTransform.GetComponent<enemies_controller>();
        // Speed is stored as 100 times v0 and passed on to every trail, so the trails follow the
        // launch speed.
        v = 100 * v0;
        this.damage = damage;
        this.kShip = kShip;
        this.isNeedkShip = isNeedkShip;

        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().Refresh(v);
    }

    /// <summary>
    /// попытка найти новую цель - нужно для наземного типа 0
    /// </summary>
    protected void findNewTarget()
    {
        // min starts at sqR, so only enemies strictly closer than r are taken; tanks, then ships,
        // then planes are checked, and a later candidate replaces an earlier one only when it is
        // strictly closer.
        isFind = false;
        min = sqR;
        //проверка всех танков текущей линии
        for (int k = tank_controller.currentTanks.Count - 1; k >= 0; k--)
        {
            if (tank_controller.currentTanks[k] != null)
            {
                currentSearchTransform = tank_controller.currentTanks[k];
                // The per-axis check against r is a cheap square filter before the exact squared
                // distance is computed.
                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                    {
                        distFindNewTarget = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                        if (distFindNewTarget < min)
                        {
                            min = distFindNewTarget;
                            targetTransform = currentSearchTransform;
                            isFind = true;
                            isNeedkShip = false;
                        }
                    }
            }
        }

        for (int k = ship_controller.currentShips.Count - 1; k >= 0; k--)
        {
            if (ship_controller.currentShips[k] != null)
            {
                currentSearchTransform = ship_controller.currentShips[k];
                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                    {
                        distFindNewTarget = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                        if (distFindNewTarget < min)
                        {
                            min = distFindNewTarget;
                            targetTransform = currentSearchTransform;
                            isFind = true;
                            // Only a ship choice sets isNeedkShip, which makes bang scale damage
                            // by kShip; a closer plane found afterwards sets it back to false.
                            isNeedkShip = true;
                        }
                    }
            }
        }

        //если снаряд способен атаковать воздушные цели - то ищем в их списке
        if (isAirTypeTargetFind)
        {
            //проверка всех воздушных целей текущей линии
            for (int k = plane_controller.currentPlanes.Count - 1; k >= 0; k--)
            {
                currentSearchTransform = plane_controller.currentPlanes[k];
                if (Mathf.Abs(currentSearchTransform.position.x - cashTransform.position.x) < r)
                    if (Mathf.Abs(currentSearchTransform.position.y - cashTransform.position.y) < r)
                    {
                        distFindNewTarget = (cashTransform.position - currentSearchTransform.position).sqrMagnitude;
                        if (distFindNewTarget < min)
                        {
                            min = distFindNewTarget;
                            targetTransform = currentSearchTransform;
                            isFind = true;
                            isNeedkShip = false;
                        }
                    }
            }
        }

        // When nothing is in range, targetTransform keeps its previous value, which rocket0 has
        // set to null, so the search repeats next frame; targetGameObject and enemy_controller are
        // updated only on success.
        if (isFind)
        {
            timer.refresh();
            targetGameObject = targetTransform.gameObject;
            enemy_controller = targetTransform.GetComponent<enemies_controller>();
        }
    }

    protected virtual void collideTarget()
    {
        // Contact is a square of half-width distCollideRoot around the target. The rocket is
        // deactivated first, and bang then receives the enemies_controller cached when the target
        // was set. targetTransform must be set here; rocket0 calls this only while it is.
        if (Mathf.Abs(cashTransform.position.y - targetTransform.position.y) < distCollideRoot)
            if (Mathf.Abs(cashTransform.position.x - targetTransform.position.x) < distCollideRoot)
            {
                timer.refresh();
                gameObject.SetActive(false);
                bang(enemy_controller);
            }
    }

    private Vector3 posCorrection = new Vector3(0, 0, 1);

    protected virtual void bang(enemies_controller tank)
    {
    }

    protected virtual void fire(Transform tank)
    {
    }

    float sqRmultiDamage;
    float distMultiDamage;


    /// <summary>
    /// Applies the full damage, with no falloff, to every tank within r of the rocket's own
    /// position, and to every plane when isAirTypeTargetFind is set. Every ship within 1.6 r takes
    /// kShip * damage: r = 50 reaches ships up to 80 units away, a squared limit of 2500 * 2.56 =
    /// 6400.
    /// </summary>
    protected void multiDamage(Vector3 pos, float r, float damage)
    {
        //проверка всех танков 
        sqRmultiDamage = r * r;

        for (int k = tank_controller.currentTanks.Count - 1; k >= 0; k--)
        {
            currentMDTransform = tank_controller.currentTanks[k];
            if (Mathf.Abs(currentMDTransform.position.x - cashTransform.position.x) < r)
                if (Mathf.Abs(currentMDTransform.position.y - cashTransform.position.y) < r)
                {
                    distMultiDamage = (cashTransform.position - currentMDTransform.position).sqrMagnitude;
                    if (distMultiDamage < sqRmultiDamage)
                    {
                        currentMDTransform.GetComponent<enemies_controller>().SetDamage(damage);
                    }
                }
        }

        if (isAirTypeTargetFind)
        {
            //проверка всех воздушных целей 
            for (int k = plane_controller.currentPlanes.Count - 1; k >= 0; k--)
            {
                currentMDTransform = plane_controller.currentPlanes[k];
                if (Mathf.Abs(currentMDTransform.position.x - cashTransform.position.x) < r)
                    if (Mathf.Abs(currentMDTransform.position.y - cashTransform.position.y) < r)
                    {
                        distMultiDamage = (cashTransform.position - currentMDTransform.position).sqrMagnitude;
                        if (distMultiDamage < sqRmultiDamage)
                        {
                            currentMDTransform.GetComponent<enemies_controller>().SetDamage(damage);
                        }
                    }
            }
        }

        //проверка кораблей 
        for (int k = ship_controller.currentShips.Count - 1; k >= 0; k--)
        {
            currentMDTransform = ship_controller.currentShips[k];
            if (Mathf.Abs(currentMDTransform.position.x - cashTransform.position.x) < r * kShipR)
                if (Mathf.Abs(currentMDTransform.position.y - cashTransform.position.y) < r * kShipR)
                {
                    distMultiDamage = (cashTransform.position - currentMDTransform.position).sqrMagnitude;
                    if (distMultiDamage < sqRmultiDamage * sqShipR)
                    {
                        currentMDTransform.GetComponent<enemies_controller>().SetDamage(kShip * damage);
                    }
                }
        }
    }

    private Transform currentMDTransform;
    protected float kShip = 1;
    /// <summary>
    /// sqShipR must stay the square of kShipR (1.6 * 1.6 = 2.56), since the box test uses one and
    /// the distance test the other.
    /// </summary>
    private float kShipR = 1.6f;
    private float sqShipR = 2.56f;

    /// <summary>
    /// Unity calls these when the renderer stops or starts being seen by any camera, so the trails
    /// are switched off only while the rocket is off-screen.
    /// </summary>
    private void OnBecameInvisible()
    {
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().DeActivateToVisible();
    }

    private void OnBecameVisible()
    {
        for (int n = 0; n < trail.Count; n++)
            trail[n].GetComponent<TrailCreator>().ActivateToVisible();
    }
}

/*
 * Damages every tank and ship inside a triangular cone and calls returnAgility on each, scaling
 * both by the time elapsed since the last shot. setParameters builds a tank triangle and a wider
 * ship triangle and records the turret angle. Each fire turns the triangles to the current angle,
 * applies damage to every enemy inside, and reports the summed damage as experience once per shot.
 * The interface methods express damage as fractions of maxDamage. Update and AfterLostTarget keep
 * the cone firing for half a second after the target is lost.
 */
using UnityEngine;

    public class tower3_controller : tower_controller
{
    public MyEmitter fireEmitter;

    private Vector3 point_1_Base;
    private Vector3 point_2_Base;
    private Vector3 point_0_Base;
    private Vector3 point_1_Rotate;
    private Vector3 point_2_Rotate;
    private Vector3 point_0_Rotate;

    private Vector3 point_1_Ship_Base;
    private Vector3 point_2_Ship_Base;
    private Vector3 point_0_Ship_Base;
    private Vector3 point_1_Ship_Rotate;
    private Vector3 point_2_Ship_Rotate;
    private Vector3 point_0_Ship_Rotate;

    private GameObject trail1;
    private GameObject trail2;
    private GameObject trail3;
    float startAng;
    /// <summary>
    /// Half-width of the square that prefilters ships; tanks use r instead.
    /// </summary>
    float rShip;
   
    /// <summary>
    /// Scratch vector shared by every RotatePointAroundPivot call.
    /// </summary>
    Vector3 dirRotatePointAroundPivot;

    Transform currentEnemies;
    enemies_controller currentEnemiesController;
    protected override void SetWarParametrsWithAbility()
    {
       
    }
    /// <summary>
    /// Each Attack activation doubles damage again, and fire uses it for both the tank and the ship
    /// hits.
    /// </summary>
    public override void ActivateBonus(Bonuses bonus)
    {
        if (bonus == Bonuses.Attack)
        {
            this.damage = this.damage * 2f;
        }
    }
    #region Interface
    public override float getDamageAmount()
    {
        // A damage of 30 with a maxDamage of 120 gives 0.25.
        return damage / maxDamage;
    }
    public override float getDamage0Amount()
    {
        return damage0 / maxDamage;
    }
    public override float getDamageUpdateAmount()
    {
        // A next level exists while level + 1 is below the table size; at the last level this
        // returns 0. For example, a next-level damage of 50, percentIncreaseForOneXpUpdate of 5
        // and levelXpDamage of 2 give 50 × 1.1 = 55, which is 0.5 of a maxDamage of 110.
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return (level_loader.towerParametrs[type][level + 1].damage *
                (1f + percentIncreaseForOneXpUpdate * levelXpDamage / 100f)) / maxDamage;
        else
            return 0;
    }
    #endregion
    #region overrideBase
    public override void init(int type, int level)
    {
        base.init(type, level);

        // Set after base.init, so these values override anything base.init assigned to the same
        // fields.
        isOnlyDamageXpUpdate = true;
        koefFirstSearch = 0.7f;
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, 
        int price, int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience, float kShip)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price, starsCurrent, levelXpDamage, levelXpSpeed, expirience, kShip);

        // The emitter is given 0.8 of the range, so an r of 100 passes 80.
        fireEmitter.SetTime(r * 0.8f);

        // The half-angle is 12 degrees, and the triangle sides use r + xp directly, with no 1.2
        // factor.
        float ang = 12;
        float xp = 80;
        float var = 1.5f;
        startAng = cashTransform.eulerAngles.z;

        // An r of 100 gives a ship box half-width of 120.
        rShip = r * 1.2f;

        // The apex is xp = 80 units behind the tower along its facing, at (-80, 0) for rotation 0
        // with the tower at the origin.
        point_0_Base = RotatePointAroundPivot(new Vector3(-xp, 0) + cashTransform.position, cashTransform.position, 
            Quaternion.Euler(cashTransform.eulerAngles));
        // With r 100, the far corners sit 180 units from the apex at ±12 degrees, about (96.1,
        // -37.4) and (96.1, 37.4) for rotation 0.
        point_1_Base = RotatePointAroundPivot(new Vector3(r + xp, 0) + point_0_Base, point_0_Base,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - ang));
        point_2_Base = RotatePointAroundPivot(new Vector3(r + xp, 0) + point_0_Base, point_0_Base,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z + ang));

        if (shipOrder.Count > 0)
        {
            point_0_Ship_Base = RotatePointAroundPivot(new Vector3(- xp, 0) + cashTransform.position, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles));
            // The ship triangle's sides grow to (r + 80) × 1.5, which is 270 for r 100, and its
            // half-angle to 18 degrees. It is built only when ship roads exist.
            point_1_Ship_Base = RotatePointAroundPivot(new Vector3( (r + xp) *var, 0) + point_0_Ship_Base, point_0_Ship_Base,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - ang * var));
            point_2_Ship_Base = RotatePointAroundPivot(new Vector3((r + xp) * var, 0) + point_0_Ship_Base, point_0_Ship_Base,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z + ang * var));
        }
        // Every new parameter set starts with the after-loss window closed.
        isNeedAfterFire = false;
    }
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion angles)
    {
        // The offset from the pivot is rotated and the pivot is added back, so the pivot stays
        // fixed.
        dirRotatePointAroundPivot = point - pivot;
        dirRotatePointAroundPivot = angles * dirRotatePointAroundPivot;
        point = dirRotatePointAroundPivot + pivot;
        return point;
    }

    float a, b, c;
    private bool IsColide(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 PTest)
    {
        // Each sign gives the side of one edge that PTest lies on; Mathf.Sign returns only 1 or
        // -1.
        a = Mathf.Sign((P1.x - PTest.x) * (P2.y - P1.y) - (P2.x - P1.x) * (P1.y - PTest.y));
        b = Mathf.Sign((P2.x - PTest.x) * (P3.y - P2.y) - (P3.x - P2.x) * (P2.y - PTest.y));
        c = Mathf.Sign((P3.x - PTest.x) * (P1.y - P3.y) - (P1.x - P3.x) * (P3.y - PTest.y));
        // The point is inside when all three signs agree, for either winding order; points on an
        // edge count as inside.
        if ((a >= 0 && b >= 0 && c >= 0) || (a <= 0 && b <= 0 && c <= 0))
            return true;
        return false;
    }
    protected override void searchTarget()
    {
        // Turning emission off here keeps the next shot from arming the after-loss window.
        fireEmitter.isEmit = false;
        base.searchTarget();
    }
    #endregion
    float timeFireAfterLostCurrent;
    float timeFireAfterLost0 = 0.5f;
    bool isNeedAfterFire;
    bool isTrueFire;
    #region AI
    protected override void fire()
    {
        // The window is armed only when the emitter is still on from an earlier shot and a target
        // exists.
        if(fireEmitter.isEmit==true && targetController != null)
        {
            isNeedAfterFire = true;
            timeFireAfterLostCurrent = timeFireAfterLost0;
        }
        isTrueFire = true;
        if(fireEmitter.gameObject.activeSelf == false)
        {
            fireEmitter.gameObject.SetActive(true);
        }
        fireEmitter.isEmit = true;

        for (int a = 0; a < effects.Count; a++)
        {
            if (effects[a] != null)
            {
                effects[a].SetActive(true);
            }
        }

        // Each corner turns about the tower by the current z angle minus startAng, so the cone
        // follows the turret without being rebuilt.
        point_0_Rotate = RotatePointAroundPivot(point_0_Base, cashTransform.position,
           Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
        point_1_Rotate = RotatePointAroundPivot(point_1_Base, cashTransform.position, 
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
        point_2_Rotate = RotatePointAroundPivot(point_2_Base, cashTransform.position, 
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));

        if (shipOrder.Count > 0 && ship_controller.currentShips.Count > 0)
        {
            point_0_Ship_Rotate = RotatePointAroundPivot(point_0_Ship_Base, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
            point_1_Ship_Rotate = RotatePointAroundPivot(point_1_Ship_Base, cashTransform.position,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
            point_2_Ship_Rotate = RotatePointAroundPivot(point_2_Ship_Base, cashTransform.position,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));

        }
        // Sums the unscaled damage dealt this shot to every enemy, so experience is reported once
        // rather than per enemy.
        float exp = 0;
        for (int b=0;b< roadOrder.Count; b++)
        {
            for (int a = tank_controller.currentRoadTanks[(int)roadOrder[b].x].Count - 1; a >= 0; a--)
            {
                if (tank_controller.currentRoadTanks[(int)roadOrder[b].x][a] != null)
                {
                    currentEnemies = tank_controller.currentRoadTanks[(int)roadOrder[b].x][a];
                    // A square of half-width r around the tower rejects far tanks before the
                    // triangle test.
                    if(Mathf.Abs(currentEnemies.position.x - cashTransform.position.x) < r)
                        if (Mathf.Abs(currentEnemies.position.y - cashTransform.position.y) < r)
                            if (IsColide(point_0_Rotate, point_1_Rotate, point_2_Rotate, currentEnemies.position) == true)
                            {
                                currentEnemiesController = currentEnemies.GetComponent<enemies_controller>();
                                // Both effects scale with 1/vFire − timeShoot. With vFire 2 and
                                // timeShoot at −0.1, that is 0.6, so returnAgility receives 48 and
                                // the damage is damage × 0.6.
                                currentEnemiesController.returnAgility(80 * (1 / vFire - timeShoot));
                                currentEnemiesController.SetDamage(damage * (1f / vFire - timeShoot));
                                exp += (damage * (1f / vFire - timeShoot));
                            }
                }

            }
        }
        for (int b = 0; b < shipOrder.Count; b++)
        {
            for (int a = ship_controller.currentRoadShips[(int)shipOrder[b].x].Count - 1; a >= 0; a--)
            {
                if (ship_controller.currentRoadShips[(int)shipOrder[b].x][a] != null)
                {
                    currentEnemies = ship_controller.currentRoadShips[(int)shipOrder[b].x][a];
                    if (Mathf.Abs(currentEnemies.position.x - cashTransform.position.x) < rShip)
                        if (Mathf.Abs(currentEnemies.position.y - cashTransform.position.y) < rShip)
                            if (IsColide(point_0_Ship_Rotate, point_1_Ship_Rotate, point_2_Ship_Rotate, currentEnemies.position) == true)
                            {
                                currentEnemiesController = currentEnemies.GetComponent<enemies_controller>();
                                currentEnemiesController.returnAgility(80 * (1 / vFire - timeShoot));
                                // Ships take kShip times the damage, while exp still adds the
                                // unscaled amount.
                                currentEnemiesController.SetDamage(kShip * damage * (1f / vFire - timeShoot));

                                exp += (damage * (1f / vFire - timeShoot));
                            }
                }

            }
        }
        // One experience report covers all enemies hit this shot; it is 0 when none were inside.
        CountExpirience(exp);
        // The reset comes last because both loops read the elapsed time from the old timeShoot.
        timeShoot = 1f / vFire;
    }

    protected override void  Update()
    {
        if (GameParametrs.ISPLAY)
        {
            // Cleared before base.Update, so it ends up true only if fire ran during this frame.
            isTrueFire = false;

            base.Update();
            AfterLostTarget();
        }
        else
        {
            // Outside play, neither base.Update nor the after-loss timer runs.
            OnMouseDownNoCollider();
        }
    }

    void AfterLostTarget()
    {
        if (isNeedAfterFire == true)
        {
            if (isTrueFire == false)
            {
                // Each frame without a real shot burns the timer. Until 0.5 seconds pass, fire
                // keeps running whenever the cooldown has expired, damaging whatever is still
                // inside the cone.
                timeFireAfterLostCurrent -= Time.deltaTime;
                if (timeFireAfterLostCurrent < 0)
                {
                    isNeedAfterFire = false;
                    timeFireAfterLostCurrent = timeFireAfterLost0;
                }
                else
                {
                    if (timeShoot < 0)
                    {
                        // This call re-arms the timer only while targetController is still set;
                        // Update clears the isTrueFire it sets on the next frame.
                        fire();
                    }
                }
            }
            else
                timeFireAfterLostCurrent = timeFireAfterLost0;
        }
    }
    #endregion
}

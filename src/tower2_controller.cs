/*
 * Slows every tank and ship inside a triangular cone instead of hitting a single target.
 * setParameters builds a tank triangle and a wider ship triangle from the tower's pose, and
 * records the turret angle at that moment. Each fire turns those triangles by however far the
 * turret has rotated since then, and checks the enemies on the listed roads against them. It slows
 * each enemy inside in proportion to the time elapsed since the last shot. Update and
 * AfterLostTarget keep the cone firing for a short window after the target is lost.
 */
using UnityEngine;

public class tower2_controller : tower_controller
{
    public MyEmitter snowEmitter;

    /// <summary>
    /// The Base points are triangle corners fixed in setParameters; the Rotate points are copies
    /// turned to the turret's current angle in fire. Point 0 is the apex.
    /// </summary>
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
    float rAttack;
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

    protected override void CreateInterface()
    {
       
    }
    public override void CountExpirience(float damage)
    {
        
    }

    /// <summary>
    /// For this tower, damage is the strength of the slow applied in fire, and each Attack
    /// activation doubles it again.
    /// </summary>
    public override void ActivateBonus(Bonuses bonus)
    {
        if(bonus == Bonuses.Attack)
        {
            this.damage = this.damage * 2f;
        }
    }
    public override void init(int type, int level)
    {
        base.init(type, level);
        koefFirstSearch = 0.7f;
    }
    public override float getDamageAmount()
    {
       
        return 0;
    }
    public override float getDamageUpdateAmount()
    {
       
        return 0;
    }
    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, 
        int price, int starsCurrent, int levelXpDamage, int levelXpSpeed, float expirience, float kShip)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price, starsCurrent, levelXpDamage, levelXpSpeed, expirience, kShip);

        // The emitter is given 0.8 of the range, so an r of 100 passes 80.
        snowEmitter.SetTime(r * 0.8f);

        float ang = 16;
        float xp = 80;
        float var = 1.5f;
        // fire later rotates the base corners by the current z angle minus this one.
        startAng = cashTransform.eulerAngles.z;

        // The tank triangle reaches 1.2 times the range, so r of 100 gives 120. The ships' box
        // holds their whole triangle, whose sides are (120+80)*1.5 = 300 long.
        rAttack = r * 1.2f;
        rShip = (rAttack + xp) * var;

        // The apex sits xp = 80 units behind the tower along its facing; with rotation 0 and the
        // tower at the origin, it is (-80, 0).
        point_0_Base = RotatePointAroundPivot(new Vector3(-xp, 0) + cashTransform.position, cashTransform.position, 
            Quaternion.Euler(cashTransform.eulerAngles));
        // The far corners lie rAttack + xp from the apex at 16 degrees either side. With rAttack
        // 120 and rotation 0, point_1 is (-80 + 200·cos16°, -200·sin16°) ≈ (112.3, -55.1), and
        // point_2 mirrors it at (112.3, 55.1).
        point_1_Base = RotatePointAroundPivot(new Vector3(rAttack + xp, 0) + point_0_Base, point_0_Base,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - ang));
        point_2_Base = RotatePointAroundPivot(new Vector3(rAttack + xp, 0) + point_0_Base, point_0_Base,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z + ang));

        if (shipOrder.Count > 0)
        {
            // The ship triangle shares the apex but widens the half-angle to 16 × 1.5 = 24
            // degrees. It is built only when the tower has ship roads; otherwise the ship corners
            // keep whatever values they had.
            point_0_Ship_Base = RotatePointAroundPivot(new Vector3(- xp, 0) + cashTransform.position, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles));
            point_1_Ship_Base = RotatePointAroundPivot(new Vector3( (rAttack + xp) *var, 0) + point_0_Ship_Base, point_0_Ship_Base,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - ang * var));
            point_2_Ship_Base = RotatePointAroundPivot(new Vector3((rAttack + xp) * var, 0) + point_0_Ship_Base, point_0_Ship_Base,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z + ang * var));
        }
        // Every new parameter set starts with the after-loss window closed.
        isNeedAfterFire = false;
    }
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion angles)
    {
        // The offset from the pivot is rotated and the pivot is added back, so the pivot itself
        // never moves.
        dirRotatePointAroundPivot = point - pivot;
        dirRotatePointAroundPivot = angles * dirRotatePointAroundPivot;
        point = dirRotatePointAroundPivot + pivot;
        return point;
    }

    float a, b, c;
    private bool IsColide(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 PTest)
    {
        // Each sign tells which side of one edge PTest lies on; Unity's Mathf.Sign returns only 1
        // or -1.
        a = Mathf.Sign((P1.x - PTest.x) * (P2.y - P1.y) - (P2.x - P1.x) * (P1.y - PTest.y));
        b = Mathf.Sign((P2.x - PTest.x) * (P3.y - P2.y) - (P3.x - P2.x) * (P2.y - PTest.y));
        c = Mathf.Sign((P3.x - PTest.x) * (P1.y - P3.y) - (P1.x - P3.x) * (P3.y - PTest.y));
        // The point is inside when all three sides agree, whichever winding order the corners
        // have. A point exactly on an edge also passes, because a zero cross product gives a sign
        // of 1.
        if ((a >= 0 && b >= 0 && c >= 0) || (a <= 0 && b <= 0 && c <= 0))
            return true;
        return false;
    }

    float timeFireAfterLostCurrent;
    /// <summary>
    /// Length of the after-loss window in seconds.
    /// </summary>
    float timeFireAfterLost0 = 0.5f;
    bool isNeedAfterFire;
    bool isTrueFire;
    protected override void fire()
    {
        // Only a shot made while the emitter is still on and a target exists arms the window.
        // Since searchTarget turns emission off, a shot right after a search does not arm it.
        if (snowEmitter.isEmit == true && targetController != null)
        {
            isNeedAfterFire = true;
            timeFireAfterLostCurrent = timeFireAfterLost0;
        }
        // Marks this frame as one that really fired; AfterLostTarget reads this after base.Update.
        isTrueFire = true;
        if (snowEmitter.gameObject.activeSelf == false)
        {
            snowEmitter.gameObject.SetActive(true);
        }
        snowEmitter.isEmit = true;

        for (int a = 0; a < effects.Count; a++)
        {
            if (effects[a] != null)
            {
                effects[a].SetActive(true);
            }
        }

        // Turning each corner about the tower by the current z angle minus startAng keeps the cone
        // aligned with the turret. For example, captured at 30 degrees and now at 75, every corner
        // turns 45 degrees.
        point_0_Rotate = RotatePointAroundPivot(point_0_Base, cashTransform.position, 
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
        point_1_Rotate = RotatePointAroundPivot(point_1_Base, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
        point_2_Rotate = RotatePointAroundPivot(point_2_Base, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));

        // Ship corners are refreshed only while ships exist; the ship loop below reads their last
        // values.
        if (shipOrder.Count > 0 && ship_controller.currentShips.Count>0)
        {
            point_0_Ship_Rotate = RotatePointAroundPivot(point_0_Ship_Base, cashTransform.position,
            Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
            point_1_Ship_Rotate = RotatePointAroundPivot(point_1_Ship_Base, cashTransform.position,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
            point_2_Ship_Rotate = RotatePointAroundPivot(point_2_Ship_Base, cashTransform.position,
                Quaternion.Euler(cashTransform.eulerAngles.x, cashTransform.eulerAngles.y, cashTransform.eulerAngles.z - startAng));
        }

        for (int b = 0; b < roadOrder.Count; b++)
        {
            // The x of each roadOrder entry is a road index. Each road's tanks are walked from
            // last to first, and null slots are skipped.
            for (int a = tank_controller.currentRoadTanks[(int)roadOrder[b].x].Count - 1; a >= 0; a--)
            {
                if (tank_controller.currentRoadTanks[(int)roadOrder[b].x][a] != null)
                {
                    currentEnemies = tank_controller.currentRoadTanks[(int)roadOrder[b].x][a];
                    // A square of half-width rAttack around the tower rejects distant tanks before
                    // the costlier triangle test.
                    if(Mathf.Abs(currentEnemies.position.x - cashTransform.position.x) < rAttack)
                        if (Mathf.Abs(currentEnemies.position.y - cashTransform.position.y) < rAttack)
                            if (IsColide(point_0_Rotate, point_1_Rotate, point_2_Rotate, currentEnemies.position) == true)
                            {
                                currentEnemiesController = currentEnemies.GetComponent<enemies_controller>();
                                // When fire runs with timeShoot below zero, 1/vFire − timeShoot is
                                // the full interval plus the overrun. With vFire 4 and timeShoot
                                // at −0.02, that is 0.27, so the slow is damage × 0.27.
                                currentEnemiesController.slow(damage * (1f / vFire - timeShoot));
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
                    // Ships use the larger rShip box to match their larger triangle. They get the
                    // same slow as tanks, with no kShip factor.
                    if (Mathf.Abs(currentEnemies.position.x - cashTransform.position.x) < rShip)
                        if (Mathf.Abs(currentEnemies.position.y - cashTransform.position.y) < rShip)
                            if (IsColide(point_0_Ship_Rotate, point_1_Ship_Rotate, point_2_Ship_Rotate, currentEnemies.position) == true)
                            {
                                currentEnemiesController = currentEnemies.GetComponent<enemies_controller>();
                                currentEnemiesController.slow(damage * (1f / vFire - timeShoot));
                            }
                }

            }
        }
        // The reset comes last because both loops above read the old timeShoot.
        timeShoot = 1f / vFire;
    }

    protected override void searchTarget()
    {
        snowEmitter.isEmit = false;
        base.searchTarget();
    }
    protected override void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            // Cleared before base.Update, so it is true afterwards only if fire ran during this
            // frame.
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
            // While the window is armed, each frame without a real shot burns the timer. Until 0.5
            // seconds are gone, fire keeps running on its cooldown and still slows whatever is
            // inside the cone; at 60 frames a second that is about 30 frames.
            if (isTrueFire == false)
            {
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
                        // This call sets isTrueFire, but Update clears it again next frame. It
                        // re-arms the timer only if targetController is still set.
                        fire();
                    }
                }
            }
            else
                timeFireAfterLostCurrent = timeFireAfterLost0;
        }
    }
}

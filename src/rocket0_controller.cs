/*
 * Homing rocket that turns toward its target every frame at a speed-dependent rate and retargets
 * when the target is lost. On contact it damages the target, with the damage scaled by kShip for
 * ships, and spawns an explosion when SetDamage returns true.
 */
using UnityEngine;

public class rocket0_controller : rocket_controller
{
    public override void Init(int type)
    {
        base.Init(type);
        // Homing radius 300, with sqR = 90000 so searches can compare squared distances.
        r = 300;
        sqR = r * r;
    }

    private float angv;

    public override void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0, float kShip, bool isNeedkShip,
        int horizontalDirection)
    {
        base.Refresh(pos, ang, newTarget, damage, v0, kShip, isNeedkShip, horizontalDirection);
        // Turn rate in degrees per second, taken from v, which base Refresh set to 100 * v0: v0 =
        // 2 gives v = 200 and 350 degrees per second.
        angv = 1.75f * v;
    }

    private float ang;

    // Update is called once per frame
    void Update()
    {
        if (GameParametrs.ISPLAY == true)
        {
            if (targetTransform != null)
            {
                //проверяем, что цель ещё активна - т.е. не была деактивирована целью родителем
                if (targetGameObject.activeSelf == false)
                {
                    targetTransform = null;
                    findNewTarget();
                }
                else
                {
                    ang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y,
                           targetTransform.position.x - cashTransform.position.x) *
                       Mathf.Rad2Deg;
                    // Atan2 gives -180..180; shifting to 0..360 matches the range of eulerAngles.z
                    // for the comparison below.
                    if (ang < 0) ang += 360;

                    // Beyond 3 degrees the nose turns at most angv * deltaTime per frame; within
                    // it the rotation snaps exactly onto the target angle.
                    if (System.Math.Abs(cashTransform.eulerAngles.z - ang) > 3)
                    {
                        cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, ang),
                            angv * Time.deltaTime);
                    }
                    else
                    {
                        cashTransform.rotation = Quaternion.Euler(0, 0, ang);
                    }

                    collideTarget();
                }
            }
            else findNewTarget();

            // Speed along its own x axis stays constant, even in frames where no target was found.
            cashTransform.Translate(v * Time.deltaTime, 0, 0, Space.Self);
        }
    }

    protected override void bang(enemies_controller tank)
    {
        if (!isNeedkShip)
        {
            if (tank.SetDamage(damage))
            {
                level_factory.createBang(targetTransform.position, BangController.idMidleStart, BangController.idBigStart, 40);
            }
        }
        else
        {
            if (tank.SetDamage(kShip * damage))
            {
                level_factory.createBang(targetTransform.position, BangController.idMidleStart, BangController.idBigStart, 40);
            }
        }
    }
}

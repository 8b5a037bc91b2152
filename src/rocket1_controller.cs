/*
 * Unguided area rocket: at launch it fixes an aim point scattered around the target's position and
 * then flies straight. It bursts once it starts moving away from that point, damaging everything
 * within rDamage of itself.
 */
using UnityEngine;

public class rocket1_controller : rocket_controller
{
    public float rDamage;
    public float rPogreshnost;
    private UnityEngine.Vector3 positionTarget;
    private float distCollideTarget;
    private float distPrev = 1000000;


    public override void Init(int type)
    {
        base.Init(type);
    }

    public override void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0, float kShip,
        bool isNeedkShip,
        int horizontalDirection)
    {
        base.Refresh(pos, ang, newTarget, damage, v0, kShip, isNeedkShip, horizontalDirection);
        // A rocket that expired without bursting must not keep the last shot's distance.
        distPrev = 4000000;
        // The offset is drawn per axis from -rPogreshnost to rPogreshnost, so the aim point lies
        // in a square around the target and does not follow the target afterwards.
        positionTarget = newTarget.position + new Vector3(Random.Range(-1.0f, 1.0f) * rPogreshnost,
            Random.Range(-1.0f, 1.0f) * rPogreshnost);
    }

    void Update()
    {
        if (GameParametrs.ISPLAY == true)
        {
            collideTarget();
            cashTransform.Translate(v * Time.deltaTime, 0, 0, Space.Self);
        }
    }


    protected override void bang(enemies_controller enemy)
    {
        level_factory.createBang(cashTransform.position, BangController.idMidleStart, BangController.idBigStart, 60);
        multiDamage(cashTransform.position, rDamage, damage);
        distPrev = 4000000;
        // Calls refresh on the time_life component before the object is deactivated for reuse.
        gameObject.GetComponent<time_life>().refresh();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Within distCollideRoot on both axes it records the squared distance each frame; the first
    /// frame that distance grows means the closest approach has passed, so the rocket bursts there.
    /// </summary>
    protected override void collideTarget()
    {
        if (Mathf.Abs(positionTarget.x - cashTransform.position.x) < (distCollideRoot))
            if (Mathf.Abs(positionTarget.y - cashTransform.position.y) < (distCollideRoot))
            {
                distCollideTarget = (cashTransform.position - positionTarget).sqrMagnitude;
                if (distPrev < distCollideTarget)
                {
                    bang(null);
                }
                else
                {
                    distPrev = distCollideTarget;
                }
            }
    }
}

using UnityEngine;

/// <summary>
/// The air strike's aim marker: shown where the player dropped it, it sends the strike's planes
/// (planeParametrs at the bought rank) in from the left edge of the view, side by side across the
/// strike's radius.
/// </summary>
public class AimAttackPlanes : MonoBehaviour
{
    public float showTime = 1.5f;
    private float time;

    protected virtual gun_parametrs GetParametrs()
    {
        return level_loader.planeParametrs[PrefManager.GetIntPref(PrefManager.PlaneBonus)];
    }

    protected virtual void Launch(gun_parametrs p, Vector2 target, Vector2 start)
    {
        level_factory.createAttackPlane(p.type, target, start, 0, p.v, p.radius, p.damage, p.attackTime);
    }

    public virtual void Init()
    {
        transform.parent = level_factory.aimAttackPlanes.GetChild(0);
        gameObject.SetActive(false);
    }

    public void Refresh(Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, -7);
        gameObject.SetActive(true);
        time = showTime;
        gun_parametrs p = GetParametrs();
        float left = Camera.main.ScreenToWorldPoint(Vector3.zero).x - p.radius;
        for (int i = 0; i < p.num; i++)
        {
            float dy = (i - (p.num - 1) / 2f) * p.radius / p.num;
            Launch(p, new Vector2(position.x, position.y + dy), new Vector2(left, position.y + dy));
        }
    }

    void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            time -= Time.deltaTime;
            if (time <= 0)
                gameObject.SetActive(false);
        }
    }
}

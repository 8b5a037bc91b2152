using UnityEngine;

/// <summary>
/// A bomb-help bomber: it flies over the target like an attack plane, and its bombs land
/// timeAttack seconds later in one blast that deals the whole damage within the radius.
/// </summary>
public class BombHelpController : AttackPlaneController
{
    public override void Init(int type)
    {
        base.Init(type);
        transform.parent = level_factory.bombHelp.GetChild(type);
    }

    protected override void Attack(float dt)
    {
        if (time <= 0)
        {
            level_factory.createBang(new Vector3(target.x, target.y, -3), BangController.idBigStart, level_factory.bangs.childCount, 2 * r);
            Damage(damage);
        }
    }
}

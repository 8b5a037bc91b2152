using UnityEngine;

/// <summary>
/// The bomb help's aim marker: like the air strike's, with the bombers bought for the rocket
/// button (bombHelpParametrs).
/// </summary>
public class AimBombHelp : AimAttackPlanes
{
    public override void Init()
    {
        base.Init();
        transform.parent = level_factory.aimBombHelp.GetChild(0);
    }

    protected override gun_parametrs GetParametrs()
    {
        return level_loader.bombHelpParametrs[PrefManager.GetIntPref(PrefManager.RocketBonus)];
    }

    protected override void Launch(gun_parametrs p, Vector2 target, Vector2 start)
    {
        level_factory.createBombHelp(p.type, target, start, 0, p.v, p.radius, p.damage, p.attackTime);
    }
}

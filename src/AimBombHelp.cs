using UnityEngine;

/// <summary>
/// The bomb help's aim marker: like the air strike's, with the bombers bought for the rocket
/// button (bombHelpParametrs).
/// </summary>
public class AimBombHelp : AimAttackPlanes
{
    protected override Transform Pool { get { return level_factory.aimBombHelp; } }

    protected override gun_parametrs Parametrs
    {
        get { return level_loader.bombHelpParametrs[PrefManager.GetIntPref(PrefManager.RocketBonus)]; }
    }

    protected override void Launch(gun_parametrs p, Vector2 target, Vector2 start)
    {
        level_factory.createBombHelp(p.type, target, start, 0, p.v, p.radius, p.damage, p.attackTime);
    }
}

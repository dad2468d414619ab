/*
 * A hook that fires a projectile on release. deactivate runs the base release and then shoot,
 * which spawns a HookShooterProjectil at the player and sends it along the swing tangent at 16
 * units per second.
 */
using UnityEngine;
using Assets.Script;

public class HookShooter : Hook, IReset {

    public HookShooterProjectil projectil_prefab;

    void IReset.reset()
    {

    }

    public override void activate()
    {
        base.activate();
    }

    public override void deactivate()
    {
        base.deactivate();
        shoot();
    }

    public void shoot()
    {
        HookShooterProjectil projectil = Instantiate(projectil_prefab, Player.instance.getPosition(), Quaternion.identity) as HookShooterProjectil;
        Vector2 dirVectot = getPosition() - Player.instance.getPosition();
        // (-y, x) turns the player-to-hook vector 90° counter-clockwise, and the sign is flipped
        // for clockwise swings. For example, a hook straight above gives (0,1), tangent (-1,0), or
        // (1,0) when clockwise.
        Vector2 tangent = new Vector2(-dirVectot.y, dirVectot.x).normalized;

        if(Player.instance.isClockWise)
        {
            tangent *= -1;
        }
        projectil.velocity = tangent*16f;
    }
}

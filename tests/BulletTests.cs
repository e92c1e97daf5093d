/*
 * Builds a small scene with two viruses that stand still and one homing bullet aimed at the
 * farther virus. The tests then check the bullet's velocity, that it removes itself after a hit or
 * once its target is gone, and which virus lost health. Each test calls BuildScene first, which
 * fills the three fields the assertions read afterwards.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G19: the 2D bullet homes on its target and damages only the virus whose name it was given.
/// </summary>
public class BulletTests : SceneTest
{
    Bullet bullet;
    VirusController target;
    VirusController bystander;

    VirusController MakeVirus(string name, float x, BoxCollider pool)
    {
        GameObject v = Make.At(name, null, new Vector3(x, 0, 0), typeof(VirusController), typeof(Group), typeof(BoxCollider2D));
        // Each pass adds one child piece, tagged by letter: i = 0 gives "A" and i = 6 gives "G".
        for (int i = 0; i < 7; i++)
        {
            GameObject piece = Make.Obj("Piece" + i, v.transform, typeof(Rigidbody), typeof(VirusPiece));
            piece.tag = ((char)('A' + i)).ToString();
        }
        VirusController virus = v.GetComponent<VirusController>();
        virus.pool = pool;
        // A wander speed of zero keeps each virus where it was placed, so the bullet's direction
        // depends only on the positions set here and in the test.
        virus.wanderSpeed = 0;
        return virus;
    }

    void BuildScene()
    {
        Scene(() =>
        {
            Make.Common();
            Make.Obj("Camera", null, typeof(Camera)).tag = "MainCamera";
            BoxCollider pool = Make.Obj("Pool", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
            bystander = MakeVirus("Bystander", -3, pool);
            // Both viruses sit on the x axis, the bystander at -3 and the target farther out at
            // -6. The bystander's unchanged health at the end shows the bullet damaged only the
            // name it was given.
            target = MakeVirus("Target", -6, pool);
            bullet = Make.Obj("Bullet", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet)).GetComponent<Bullet>();
            bullet.GetComponent<BoxCollider2D>().isTrigger = true;
            bullet.speed = 10;
            bullet.damageAmount = 1;
            bullet.targetPosition = target.transform;
            bullet._target = "Target";
        });
    }

    [Fact]
    public void BulletHomesOnItsTargetAndDamagesIt()
    {
        BuildScene();
        // With the target at (-6, 3), the velocity can only point left and up if the bullet steers
        // toward the target's transform.
        target.transform.position = new Vector3(-6, 3, 0);
        Host.Step(2);
        Vector2 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x < 0 && velocity.y > 0);

        Host.Run(1);

        Assert.True(bullet == null);
        Assert.Equal(target.baseHealth - 1, target.health);
        Assert.Equal(bystander.baseHealth, bystander.health);
        AssertNoScriptErrors();
    }

    [Fact]
    public void BulletRemovesItselfWhenItsTargetIsGone()
    {
        BuildScene();
        Host.Step();
        // The target is destroyed after one step, so the bullet is already running when its target
        // disappears. The three further steps give it frames to notice and remove itself.
        Object.Destroy(target.gameObject);
        Host.Step(3);

        Assert.True(bullet == null);
        AssertNoScriptErrors();
    }
}

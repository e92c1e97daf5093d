/*
 * Drives the boss's state behaviours by hand, calling their enter, update and exit methods on the
 * Animator of a boss built in a fresh scene, then checks the Animator bools each one sets and how
 * far it moves the boss. Each test must call BuildBoss first, because that is what fills anim.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G10: the boss's state behaviours, run with the boss's own Animator as its controller would.
/// </summary>
public class BossBehaviourTests : SceneTest
{
    Animator anim;

    void BuildBoss()
    {
        Scene(() =>
        {
            Make.Common();
            anim = Make.Obj("Boss", null, typeof(Animator), typeof(FinalBossController)).GetComponent<Animator>();
        });
    }

    [Fact]
    public void IdleChoosesTheNextMoveAfterIdleLength()
    {
        BuildBoss();
        Idle idle = new Idle();
        AnimatorStateInfo info = new AnimatorStateInfo();
        anim.SetBool("Idle", true);
        idle.OnStateEnter(anim, info, 0);
        Assert.False(anim.GetBool("Idle"));

        int chosen = 0;
        float since = 0;
        // This runs 60 * 5 = 300 frames; the final count of 2 relies on that span and on the
        // length of each step.
        for (int frame = 0; frame < 60 * 5; frame++)
        {
            Host.Step();
            since += Time.deltaTime;
            idle.OnStateUpdate(anim, info, 0);
            if (anim.GetBool("Move") || anim.GetBool("Attack1") || anim.GetBool("Attack2"))
            {
                // The upper margin of 0.02 s lets the choice land up to about one frame late,
                // since a frame at 60 per second is about 0.0167 s.
                Assert.InRange(since, idle.idleLength - 0.001f, idle.idleLength + 0.02f);
                chosen++;
                since = 0;
                // Clearing the three bools lets the next choice be detected anew; without this the
                // check would fire again on every later frame.
                anim.SetBool("Move", false);
                anim.SetBool("Attack1", false);
                anim.SetBool("Attack2", false);
            }
        }

        // The count starts again after each choice: one choice every idleLength seconds.
        Assert.Equal(2, chosen);
        AssertNoScriptErrors();
    }

    [Fact]
    public void MoveKnockbackAndReturnSetTheNextStatesAndMoveTheBoss()
    {
        BuildBoss();
        AnimatorStateInfo info = new AnimatorStateInfo();
        Transform boss = anim.transform;

        Move move = new Move();
        anim.SetBool("Move", true);
        move.OnStateEnter(anim, info, 0);
        Host.Step();
        move.OnStateUpdate(anim, info, 0);
        move.OnStateExit(anim, info, 0);
        Assert.False(anim.GetBool("Move"));
        // This holds only if the boss starts at x = 0 and Move shifts it along x by speed times
        // one frame's deltaTime.
        Assert.Equal(move.speed * Time.deltaTime, boss.position.x, 4);
        Assert.True(anim.GetBool("Idle"));

        KnockbackBehaviour knockback = new KnockbackBehaviour();
        float x = boss.position.x;
        anim.SetBool("Knockback", true);
        knockback.OnStateEnter(anim, info, 0);
        // Knockback moves the boss back by the whole knockbackAmount as soon as the state is
        // entered, not over later frames.
        Assert.Equal(x - knockback.knockbackAmount, boss.position.x, 4);
        Assert.False(anim.GetBool("Knockback") || anim.GetBool("Idle"));
        knockback.OnStateExit(anim, info, 0);
        // The exclusive or requires exactly one of the two attacks to be chosen.
        Assert.True(anim.GetBool("Attack1") ^ anim.GetBool("Attack2"));

        ReturnToIdle back = new ReturnToIdle();
        back.OnStateEnter(anim, info, 0);
        Assert.False(anim.GetBool("Attack1") || anim.GetBool("Attack2"));
        back.OnStateExit(anim, info, 0);
        Assert.True(anim.GetBool("Idle"));
        AssertNoScriptErrors();
    }
}

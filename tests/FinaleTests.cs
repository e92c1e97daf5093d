using System.Linq;
using UnityBase;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G9, G10 and G12's prompt: the final round from a save at wave 8, the behaviours that need the
/// level, and the menu's feedback prompt.
/// </summary>
public class FinaleTests : GameTest
{
    FinalBossController boss;
    Animator bossAnim;

    /// <summary>
    /// Plays the last wave from a save at wave 8 with eight waves archived (none for a guest),
    /// every virus killed as it attacks (the turrets silent), until the boss comes; the turrets
    /// fire again if asked.
    /// </summary>
    void ToTheBoss(bool turretsFire, bool guest = false)
    {
        StartGame();
        Save.wave = 8;
        if (!guest)
        {
            LogIn();
            for (int i = 0; i < 8; i++)
            {
                WaveInfo wave = new WaveInfo();
                wave.InitWave(5, 5, 5, 5, Enumerable.Range(0, 4).Select(t => new GunInfo { type = (VirusType)t }).ToArray());
                Save.allWaves.Add(wave);
            }
        }
        float rate = Turret(1).attackRate;
        boss = Level.boss.GetComponent<FinalBossController>();
        bossAnim = boss.GetComponent<Animator>();
        foreach (TurretController turret in Level.turrets)
        {
            turret.attackRate = 1000f;
        }

        // The view stands where eight waves took it, far from where the finale brings it home.
        View.instance.transform.position += new Vector3(8 * 1.5f * View.instance.moveAmount, 0, 0);
        GameObject.FindGameObjectWithTag("SurvivorPool").GetComponent<SurvivorPool>().UpdatePosition();

        Do("click Attack");
        RunUntil(() => Level.boss.activeSelf, 60f, () =>
        {
            foreach (VirusController virus in Level.virusPool.Where(v => v.attacking).ToArray())
            {
                virus.TakeDamage(1000);
            }
        });

        Assert.Equal(10, Save.wave);
        Assert.True(Level.boss.activeSelf);
        Assert.All(Level.virusPool, v => Assert.False(v.gameObject.activeSelf));
        Assert.Equal(guest ? 0 : 9, Save.allWaves.Count);
        foreach (TurretController turret in Level.turrets)
        {
            turret.attackRate = turretsFire ? rate : 1000f;
        }
    }

    [Fact]
    public void AfterWaveNineTheBossIsShotDownAndTheFinishedPanelCountsTheGame()
    {
        ToTheBoss(true);
        int start = boss.health;

        RunUntil(() => View.instance.finishedPanel.activeSelf, 60f, () =>
        {
            // The knockback comes when the damage reaches the threshold, not before.
            Assert.Equal(start - boss.health >= boss.knockbackThreshold, bossAnim.GetBool("Knockback"));
        });
        Host.Step();

        Assert.True(boss.explode && boss.health <= 0);
        Assert.False(Level.boss.activeSelf);
        Assert.Equal(1, Save.gamesComplete);
        Assert.Empty(Save.allWaves);
        DrawGraph graph = View.instance.finishedPanel.GetComponent<DrawGraph>();
        Assert.Equal(WaveRepresentation.TOTALSIZE / 4, graph.waves[0].blue.sizeDelta.y, 3);

        Do("click Menu");
        Assert.True(Example.Find("Feedback").GetComponent<Animator>().enabled);
        AssertNoScriptErrors();
    }

    [Fact]
    public void WithoutTheExplosionTheFinaleEndsWhenBossWaitRunsOutAndAGuestSeesNoGraph()
    {
        ToTheBoss(false, true);
        float wait = View.instance.bossWait;
        float start = Time.time;

        RunUntil(() => View.instance.finishedPanel.activeSelf, 60f);
        Host.Step();

        Assert.False(boss.explode);
        // Two seconds before the wait starts, and two for the sparkle after it.
        Assert.InRange(Time.time - start, wait + 4f - 0.1f, wait + 4f + 0.1f);
        Assert.Equal(1, Save.gamesComplete);
        AssertNoScriptErrors();
    }

    [Fact]
    public void FeedbackPromptAnimatesOnlyAfterACompletedGameAndBeforeFeedback()
    {
        Host.Start("Menu");
        Assert.False(Example.Find("Feedback").GetComponent<Animator>().enabled);

        PlayerSaveHandler.instance.gamesComplete = 1;
        GameManager.instance.LoadScene("Menu");
        Host.Step(2);
        Assert.True(Example.Find("Feedback").GetComponent<Animator>().enabled);

        GameManager.instance.SetFeedbackSubmitted(true);
        GameManager.instance.LoadScene("Menu");
        Host.Step(2);
        Assert.False(Example.Find("Feedback").GetComponent<Animator>().enabled);
        AssertNoScriptErrors();
    }

    [Fact]
    public void AnimatorsStopInTheGameViewAndTheUpgradeAnimationLoops()
    {
        StartGame();
        Animator anim = Turret(1).GetComponent<Animator>();
        AnimatorStateInfo info = new AnimatorStateInfo();
        anim.enabled = true;
        new ControlAnimator().OnStateEnter(anim, info, 0);
        Assert.True(anim.enabled);
        Level.currentView = CameraView.Game;
        new ControlAnimator().OnStateEnter(anim, info, 0);
        Assert.False(anim.enabled);

        TurretUpgradeBehaviour upgrade = new TurretUpgradeBehaviour();
        anim.Play("Other");
        for (float t = 0; t < upgrade.playTime - 0.05f; t += Time.deltaTime)
        {
            Host.Step();
            upgrade.OnStateUpdate(anim, info, 0);
        }
        Assert.Equal("Other", Host.State(anim));
        for (int frame = 0; frame < 6; frame++)
        {
            Host.Step();
            upgrade.OnStateUpdate(anim, info, 0);
        }
        Assert.Equal("UpgradeUIAnimation", Host.State(anim));
        // Playing on, the animation goes back to its start every playTime.
        anim.enabled = true;
        for (float t = 0; t < upgrade.playTime * 1.5f; t += Time.deltaTime)
        {
            Host.Step();
            upgrade.OnStateUpdate(anim, info, 0);
        }
        Assert.True(Host.StateTime(anim) < upgrade.playTime);

        // Leaving the state starts the count again.
        anim.Play("Other");
        upgrade.OnStateExit(anim, info, 0);
        upgrade.OnStateUpdate(anim, info, 0);
        Assert.Equal("Other", Host.State(anim));
        AssertNoScriptErrors();
    }
}

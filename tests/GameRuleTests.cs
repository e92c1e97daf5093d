/*
 * Checks the Game scene's rules one at a time. Each test starts with StartGame and then forces a
 * situation, either by setting fields directly or by sending scripted player commands through Do.
 * WaveWithSurvivors and RunUntil step the scene while a per-frame callback collects what happened,
 * such as how many viruses reappear during the split or which ones took damage. Place puts a virus
 * into an attacking state, optionally targeted and shielded, so turret choice can be tested
 * without a real wave.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The rules the Game scene's jobs rest on: how survivors split, which viruses a bullet damages,
/// when a shield breaks, which virus a turret picks, the type a split virus may change to, the
/// protein nobody taps, the dearer second upgrade, and the sounds that follow the setting.
/// </summary>
public class GameRuleTests : GameTest
{
    /// <summary>
    /// With no survivors the 20 come back in one batch. With three survivors the 17 missing viruses
    /// come back in three batches of 5, 6 and 6, and 5 + 6 + 6 = 20 - 3.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { 20 })]
    [InlineData(3, new[] { 5, 6, 6 })]
    public void SurvivorsSplitToRefillTheWaveToTwenty(int survivors, int[] spawnsPerSurvivor)
    {
        StartGame();
        // Remembers which pool viruses were active on the previous frame, so a virus counts as
        // spawned only on the frame it goes from inactive to active.
        Dictionary<VirusController, bool> active = Level.virusPool.ToDictionary(v => v, v => true);
        List<int> spawns = new List<int>();
        WaveWithSurvivors(survivors, () =>
        {
            int spawned = Level.virusPool.Count(v => v.gameObject.activeSelf && !active[v]);
            // Only reactivations during the Split view are counted.
            if (spawned > 0 && Level.currentView == CameraView.Split)
            {
                spawns.Add(spawned);
            }
            foreach (VirusController virus in Level.virusPool)
            {
                active[virus] = virus.gameObject.activeSelf;
            }
        });

        Assert.Equal(spawnsPerSurvivor, spawns);
        Assert.All(Level.virusPool, v => Assert.True(v.gameObject.activeInHierarchy));
        if (survivors == 0)
        {
            // An empty wave must be refilled with five of each of the four types.
            Assert.All(new[] { VirusType.Blue, VirusType.Purple, VirusType.Green, VirusType.Yellow }, t => Assert.Equal(5, Level.ReturnTypeCount(t)));
        }
        AssertNoScriptErrors();
    }

    [Fact]
    public void BulletsDamageOnlyVirusesOfTheirTurretsColour()
    {
        StartGame();
        // With Blue dropped on turrets 2 to 4, every virus hurt during the wave must be blue, or
        // the assertion below fails; the half-second wait follows each drop.
        for (int turret = 2; turret <= 4; turret++)
        {
            Do("drag Blue Turret" + turret);
            Do("wait 0.5");
        }
        HashSet<VirusController> hurt = new HashSet<VirusController>();

        Do("click Attack");
        RunUntil(() => Level.currentView == CameraView.Split, 60f, () =>
        {
            // Lowered health or deactivation both mark a virus as hit, so killed viruses are
            // counted as well.
            hurt.UnionWith(Level.virusPool.Where(v => v.health < v.baseHealth || !v.gameObject.activeSelf));
        });

        Assert.NotEmpty(hurt);
        Assert.All(hurt, v => Assert.Equal(VirusType.Blue, v.type));
        AssertNoScriptErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TurretsAndBulletsSoundOnlyWithSoundOn(bool soundOn)
    {
        StartGame();
        UnityBase.GameManager.instance.SetSound(soundOn);
        bool heard = false;
        bool impactHeard = false;

        Do("click Attack");
        RunUntil(() => Level.currentView == CameraView.Split, 60f, () =>
        {
            heard |= Host.Objects.Any(g => g.activeInHierarchy && (g.GetComponent<TurretController>() != null || g.GetComponent<BulletController>() != null) && g.GetComponent<AudioSource>().isPlaying);
            // An impact goes on sounding after its bullet is gone.
            impactHeard |= Host.Objects.Any(g => g.GetComponent<AudioSource>() is AudioSource source && source.isPlaying && source.clip.name == "impact");
        });

        // Both flags must match the setting. With sound off, any playing source fails the test;
        // with sound on, each kind of sound must have played at least once.
        Assert.Equal(soundOn, heard);
        Assert.Equal(soundOn, impactHeard);
        AssertNoScriptErrors();
    }

    [Fact]
    public void ABulletWhoseTargetIsGoneBeforeItsFirstPhysicsStepRemovesItself()
    {
        StartGame();
        TurretController turret = Turret(1);
        // An empty object is set as the turret's target, so destroying it later leaves the fired
        // bullet without a target.
        turret.currentTarget = Make.Obj("Target");
        turret.Spawn(turret.transform);
        BulletController bullet = turret.GetComponentInChildren<BulletController>();
        // Deactivating the bullet before any step keeps its code from running until the target has
        // been destroyed. After reactivation, its first physics step finds the target already
        // gone.
        bullet.gameObject.SetActive(false);
        Object.Destroy(turret.currentTarget);
        Host.Step();
        bullet.gameObject.SetActive(true);
        Host.Step(3);

        Assert.True(bullet == null);
        AssertNoScriptErrors();
    }

    [Fact]
    public void AShieldTakesTheHitsAboveBaseHealthAndBreaksWhenHealthReachesIt()
    {
        StartGame();
        VirusController virus = Level.virusPool[0];
        // As LevelManager gives a shield after the shield rounds: two points of health above base.
        virus.health = virus.baseHealth + 2;
        virus.ActivateShield();
        // An active shield is drawn at alpha 0.3.
        Assert.Equal(0.3f, virus.shield.GetComponent<Renderer>().material.color.a);
        VirusPiece[] pieces = virus.GetComponentsInChildren<VirusPiece>();

        // Health starts at base + 2. The first hit leaves base + 1 and the shield stays; the
        // second hit reaches base and breaks it, and no piece has exploded yet.
        virus.TakeDamage(1);
        Assert.True(virus.isShielded && virus.shield.gameObject.activeSelf);
        virus.TakeDamage(1);
        Assert.False(virus.isShielded || virus.shield.gameObject.activeSelf);
        Assert.All(pieces, p => Assert.False(p.explode));

        // Only the first hit below base explodes a piece, and only PieceA. That piece is inactive
        // 0.6 seconds later.
        virus.TakeDamage(1);
        Assert.Equal(new[] { "PieceA" }, pieces.Where(p => p.explode).Select(p => p.name));
        Host.Run(0.6f);
        Assert.Equal(new[] { "PieceA" }, pieces.Where(p => !p.gameObject.activeSelf).Select(p => p.name));
        AssertNoScriptErrors();
    }

    [Fact]
    public void AVirusKilledPartWayComesBackWholeAndAttacksFromItsPathsFirstPoint()
    {
        StartGame();
        VirusController virus = Level.virusPool[0];
        VirusPiece[] pieces = virus.GetComponentsInChildren<VirusPiece>();
        Vector3 start = virus.transform.position;
        // The four waypoints sit one to four units above the virus's start, one per path array, so
        // progress along the path shows up as height.
        Transform[] points = Enumerable.Range(0, 4).Select(i => Make.At("Point" + i, null, start + new Vector3(0, i + 1, 0)).transform).ToArray();
        WaypointController.instance.beginning = new[] { points[0] };
        WaypointController.instance.second = new[] { points[1] };
        WaypointController.instance.third = new[] { points[2] };
        WaypointController.instance.end = new[] { points[3] };
        virus.StartAttack();
        // The virus is hit once near the second point and then killed with whatever health it has
        // left.
        RunUntil(() => Vector3.Distance(virus.transform.position, points[1].position) < 0.2f);
        virus.TakeDamage(1);
        virus.TakeDamage(virus.health);

        // Reused as SimplePool.Spawn and SplitVirus do, then sent on a new attack from the second point.
        virus.gameObject.SetActive(true);
        virus.transform.position = points[1].position;
        virus.PopState();
        virus.inactive = false;
        // One step after the restart the virus must be below the second point. The new attack
        // therefore heads for the first point, one unit lower, rather than continuing up the path.
        virus.StartAttack();
        Host.Step();
        Assert.True(virus.transform.position.y < points[1].position.y);
        virus.TakeDamage(1);
        // The virus came back whole: the next hit again explodes only PieceA.
        Assert.Equal(new[] { "PieceA" }, pieces.Where(p => p.explode).Select(p => p.name));
        AssertNoScriptErrors();
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 1)]
    public void ATurretPicksUntargetedVirusesFirstThenShieldedOnes(bool withUntargeted, int picked)
    {
        StartGame();
        // Skip(1) leaves the first blue virus out of the three that are placed.
        VirusController[] blue = Level.virusPool.Where(v => v.type == VirusType.Blue).Skip(1).Take(3).ToArray();
        Do("click Attack");
        // Blue viruses in Turret1's sight (Turret1 stands at y 3): a targeted one level with it, a
        // shielded targeted one lower, and maybe an untargeted one farthest away.
        Place(blue[0], 3f, true, false);
        Place(blue[1], 1f, true, true);
        if (withUntargeted)
        {
            Place(blue[2], -2f, false, false);
        }

        // After two steps, if an untargeted virus is present, Turret1 picks it (index 2) even
        // though it is farthest away. Without one, it picks the shielded targeted virus (index 1)
        // over the unshielded one.
        Host.Step(2);
        Assert.Same(blue[picked].gameObject, Turret(1).currentTarget);
        AssertNoScriptErrors();
    }

    [Fact]
    public void ASplitThatChangesTypeCanGiveAnyOfTheOtherThree()
    {
        StartGame();
        // A fixed seed makes the type changes during the split repeatable, so the test can expect
        // all three other types to appear.
        Random.InitState(3);
        VirusController survivor = Assert.Single(WaveWithSurvivors(1));

        Assert.Equal(VirusType.Blue, survivor.type);
        VirusType[] changed = Level.virusPool.Where(v => v.type != VirusType.Blue).Select(v => v.type).Distinct().OrderBy(t => t).ToArray();
        Assert.Equal(new[] { VirusType.Purple, VirusType.Green, VirusType.Yellow }, changed);
        // More than 10 blue viruses out of 20 means that most split viruses kept the survivor's
        // type.
        Assert.True(Level.ReturnTypeCount(VirusType.Blue) > 10);
        AssertNoScriptErrors();
    }

    [Fact]
    public void AnUntappedProteinFallsIntoTheKillTriggerWithoutAPoint()
    {
        StartGame();
        // Kills pool viruses one after another and stops as soon as a protein clone exists.
        foreach (VirusController virus in Level.virusPool.TakeWhile(v => Example.Find("Protein(Clone)") == null))
        {
            virus.TakeDamage(1000);
        }
        GameObject protein = Example.Find("Protein(Clone)");
        float lowest = protein.transform.position.y;

        // Tracks the lowest height the protein reaches while it exists. It must vanish between y
        // -7 and -6, and the points stay at 0 because nothing tapped it.
        RunUntil(() => protein == null, 30f, () => lowest = protein != null ? protein.transform.position.y : lowest);
        Assert.InRange(lowest, -7f, -6f);
        Assert.Equal(0, Save.points);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TheSecondUpgradeCostsMoreAndTheLastShowsMax()
    {
        StartGame();
        // Nine points buy both upgrades and leave 0: the first upgrade costs 3, so the second
        // costs 9 - 3 = 6.
        Save.points = 9;
        Do("click UpgradeTurret1");
        string screen = Do("click UpgradeTurret1");

        Assert.Contains("text Turret1Guns: max", screen);
        Assert.Contains("button UpgradeTurret1 (off)", screen);
        Assert.Contains("text Proteins: proteins: 0", screen);
        Assert.Equal(4, Turret(1).activeTurrets);
        // After the second upgrade, only the third stage object is active.
        Assert.Equal(new[] { false, false, true }, Turret(1).stages.Select(s => s.activeSelf));
        AssertNoScriptErrors();
    }

    /// <summary>Puts an attacking virus in the path, left of the turrets, at that height.</summary>
    static void Place(VirusController virus, float y, bool targeted, bool shielded)
    {
        virus.transform.position = new Vector3(2f, y, 0f);
        virus.attacking = true;
        virus.SetTargeted(targeted);
        if (shielded)
        {
            virus.ActivateShield();
        }
    }
}

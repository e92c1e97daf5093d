/*
 * Drives the Game scene through GameTest's helpers and checks what the player sees: the
 * collector's animators and its flight during a wave, the turrets' animator and return, the
 * background clones added at each view change, the colours that match each virus type, and
 * SetActive's delayed reactivation. Most tests play one wave with no survivors through
 * WaveWithSurvivors and watch short-lived state from its per-frame callback.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G18 in the Game scene: the collector, the turrets' animator, the backgrounds, the colours by
/// type of the selection and floating viruses, and SetActive.
/// </summary>
public class GameLookTests : GameTest
{
    [Fact]
    public void TheCollectorCollectsIdlesFliesAwayAndComesBack()
    {
        // Setting ShownTip, as StartGame does, makes the protein tip count as already shown.
        PlayerPrefs.SetInt("ShownTip", 1);
        Host.Start("Game");
        Collector collector = Object.FindObjectOfType<Collector>();
        Animator anim = collector.GetComponent<Animator>();
        Vector3 home = collector.transform.parent.localPosition;
        Assert.True(anim.enabled);
        Assert.False(collector.shieldAnim.enabled || collector.eyesAnim.enabled || collector.hand.activeSelf);

        // After 0.6 seconds the collector's own animator must be off and the shield and eyes
        // animators on, with the hand showing.
        Do("wait 0.6");
        Assert.False(anim.enabled);
        Assert.True(collector.shieldAnim.enabled && collector.eyesAnim.enabled && collector.hand.activeSelf);

        Do("wait 2");
        bool flownAway = false;
        // The callback runs every frame, so OR-ing the flag catches a frame where the collector is
        // hidden, even though it is active again by the time the wave ends.
        WaveWithSurvivors(0, () => flownAway |= !View.instance.collector.activeSelf);
        Assert.True(flownAway);
        Assert.True(View.instance.collector.activeSelf);
        Assert.True(anim.enabled);
        Assert.Equal(home, collector.transform.parent.localPosition);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TheTurretsAnimatorWakesWhenTheyLeaveAndTheyComeBackForTheNextPick()
    {
        StartGame();
        Animator anim = Turret(1).GetComponent<Animator>();
        Assert.False(anim.enabled);

        bool left = false;
        // As with the collector, the flag records a single frame where Turret1 was inactive; after
        // the wave every turret must be back in the hierarchy.
        WaveWithSurvivors(0, () => left |= !Turret(1).gameObject.activeSelf);

        Assert.True(left);
        Assert.True(anim.enabled);
        Assert.All(Level.turrets, t => Assert.True(t.gameObject.activeInHierarchy));
        AssertNoScriptErrors();
    }

    [Fact]
    public void EachViewChangeSpawnsABackgroundAheadOfTheView()
    {
        StartGame();
        Do("click Attack");
        // Clicking Attack is the first view change and leaves exactly one clone. The wave then
        // adds two more, so three x positions are expected in Host.Objects order: 20, 20 and 33.
        Assert.Single(Host.Objects, g => g.name == "Background(Clone)");

        WaveWithSurvivors(0);
        float[] at = Host.Objects.Where(g => g.name == "Background(Clone)").Select(g => g.transform.position.x).ToArray();
        Assert.Equal(new[] { 20f, 20f, 33f }, at);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TheSelectionAndFloatingVirusesTakeTheirTypesColours()
    {
        StartGame();
        for (int type = 0; type < 4; type++)
        {
            Assert.Equal(GameScene.Colours[type], Example.Find(((VirusType)type).ToString()).GetComponent<Renderer>().material.color);
        }

        GameObject spawner = GameObject.Find("SelectionSpawner");
        Vector3 start = spawner.transform.position;
        spawner.transform.position += Vector3.up;
        // The spawner is moved up one unit before Spawn is sent, yet the clone is expected at the
        // spawner's original position.
        spawner.SendMessage("Spawn");
        Host.Step();

        GameObject floating = GameObject.Find("FloatingVirus(Clone)");
        Assert.Equal(start, floating.transform.position);
        Assert.Equal(Level.vtPurple, floating.GetComponentInChildren<Renderer>().material.color);
        AssertNoScriptErrors();
    }

    [Fact]
    public void SetActiveHidesAndShowsItsObject()
    {
        StartGame();
        GameObject hand = GameObject.Find("Hand");

        hand.SendMessage("Deactivate");
        Assert.False(hand.activeSelf);
        // The reactivation is delayed by 0.5 seconds: the hand is still hidden after 0.4 seconds
        // and shown after 0.6 seconds in total.
        hand.GetComponent<SetActive>().Invoke("Activate", 0.5f);
        Host.Run(0.4f);
        Assert.False(hand.activeSelf);
        Host.Run(0.2f);
        Assert.True(hand.activeSelf);
        AssertNoScriptErrors();
    }
}

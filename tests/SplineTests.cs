/*
 * Builds small scenes of spline components and checks positions and directions against
 * hand-computed values. Most tests use a spline of seven points spaced one apart along x. That
 * gives two cubic curves whose points move linearly, so a parameter t maps to world x = 10 + 6t.
 * The walker, decorator and tester are then run or drawn on that geometry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// G17: Bézier curves and splines, the walker, the decorator and the tester's predicted path.
/// </summary>
public class SplineTests : SceneTest
{
    /// <summary>Two joined curves along +x, from 0 to 6, on an object at x = 10.</summary>
    static BezierSpline MakeSpline()
    {
        BezierSpline spline = Make.At("Spline", null, new Vector3(10, 0, 0)).AddComponent<BezierSpline>();
        // Seven points make two cubic curves sharing point 3, and even spacing on a line makes
        // each curve's position linear in t.
        spline.points = Enumerable.Range(0, 7).Select(i => new Vector3(i, 0, 0)).ToArray();
        return spline;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares positions within 1e-4, because float sums rarely match exactly.
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual);
    }

    [Fact]
    public void CurvesAndSplinesGivePointsAndDirectionsInWorldSpace()
    {
        BezierSpline spline = null;
        BezierCurve curve = null;
        Scene(() =>
        {
            spline = MakeSpline();
            curve = Make.At("Curve", null, new Vector3(0, 5, 0)).AddComponent<BezierCurve>();
            curve.Reset();
        });

        // A quadratic Bézier at t 0.5 weights its points 1/4, 1/2 and 1/4: 0.25·(0,0) + 0.5·(0,1)
        // + 0.25·(1,0) = (0.25, 0.5).
        Near(new Vector3(0.25f, 0.5f, 0), Bezier.GetPoint(Vector3.zero, Vector3.up, Vector3.right, 0.5f));
        // The curve's points are reported in world space, carrying the object's y of 5.
        Near(new Vector3(2.5f, 5, 0), curve.GetPoint(0.5f));
        Near(Vector3.right, curve.GetDirection(0.25f));
        Near(new Vector3(10, 0, 0), spline.GetPoint(0));
        // t 0.75 lands halfway through the second curve, points 3 to 6, so local x is 4.5 and
        // world x is 14.5.
        Near(new Vector3(14.5f, 0, 0), spline.GetPoint(0.75f));
        // A t past 1 gives the end point, x 16.
        Near(new Vector3(16, 0, 0), spline.GetPoint(1.5f));
        Near(Vector3.right, spline.GetDirection(0.5f));

        spline.Loop = true;
        Assert.True(spline.Loop);
        // With Loop on, the end point meets the start.
        Near(spline.GetPoint(0), spline.GetPoint(1));
    }

    [Theory]
    [InlineData(SplineWalkerMode.Once, 16f)]
    [InlineData(SplineWalkerMode.Loop, 11.5f)]
    [InlineData(SplineWalkerMode.PingPong, 14.5f)]
    public void WalkerFollowsTheSplineInItsMode(SplineWalkerMode mode, float xAfterOneAndAQuarterPasses)
    {
        SplineWalker walker = null;
        Scene(() =>
        {
            walker = Make.Obj("Walker").AddComponent<SplineWalker>();
            walker.spline = MakeSpline();
            walker.duration = 1;
            walker.mode = mode;
            walker.lookForward = true;
        });

        // Duration 1 with 1.25 s of run time: Once stops at the end, x 16; Loop wraps to t 0.25, x
        // 11.5; PingPong is on its way back at t 0.75, x 14.5. The 0.2 tolerance allows for frame
        // steps.
        Host.Run(1.25f);

        Assert.Equal(xAfterOneAndAQuarterPasses, walker.transform.localPosition.x, 0.2f);
        // lookForward faces the walker along the spline's direction, +x, in each mode.
        Near(Vector3.right, walker.transform.forward);
        AssertNoScriptErrors();
    }

    [Fact]
    public void DecoratorPlacesItsItemsAlongTheSpline()
    {
        SplineDecorator decorator = null;
        Scene(() =>
        {
            Transform item = Make.Obj("Item").transform;
            // Marked as a prefab so the decorator places copies of it.
            Host.MarkPrefab(item.gameObject);
            decorator = Make.Obj("Decorator").AddComponent<SplineDecorator>();
            decorator.spline = MakeSpline();
            decorator.frequency = 3;
            decorator.items = new[] { item };
        });

        // The decorator's children are the placed copies.
        float[] xs = decorator.transform.Cast<Transform>().Select(t => t.position.x).ToArray();
        // Three copies from one item at frequency 3 sit at t 0, 0.5 and 1, which gives x 10, 13
        // and 16.
        Assert.Equal(new[] { 10f, 13f, 16f }, xs);
        AssertNoScriptErrors();
    }

    [Fact]
    public void TesterStartsAtItsSpeedAndDrawsThePredictedPath()
    {
        SplineTester tester = null;
        Scene(() =>
        {
            tester = Make.Obj("Tester").AddComponent<SplineTester>();
            tester.initSpeed = 4;
            tester.accelDirection = Make.Obj("Accel").transform;
        });

        // The start speed of 4 is given along z.
        Near(new Vector3(0, 0, 4), tester.GetComponent<Rigidbody>().velocity);
        Host.DrawGizmos();

        GizmoShape[] lines = Host.GizmoShapes.Where(s => s.Kind == "line").ToArray();
        // One line is drawn per prediction step over the prediction length.
        Assert.Equal(tester.predictionLength / tester.predictionStep, lines.Length);
        Assert.Equal(Vector3.zero, lines[0].A);
        // Each line starts where the previous one ends, forming one path from the origin.
        Assert.Equal(lines[0].B, lines[1].A);
        // Gravity pulls the path down while the start velocity and the push carry it forward.
        Assert.True(lines[^1].B.y < 0 && lines[^1].B.z > 0);
        AssertNoScriptErrors();
    }
}

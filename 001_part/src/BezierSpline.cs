using UnityEngine;

/// <summary>
/// Joined cubic Bézier curves: three control points a curve plus the first, in local space, read
/// in world space.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    /// <summary>
    /// Needs at least four entries; each further curve adds three.
    /// </summary>
    public Vector3[] points;

    [SerializeField]
    private bool loop;

    /// <summary>
    /// A looped spline ends where it starts; setting it moves the last point onto the first.
    /// </summary>
    public bool Loop
    {
        get
        {
            return loop;
        }
        set
        {
            loop = value;
            if (value)
            {
                points[points.Length - 1] = points[0];
            }
        }
    }

    /// <summary>The number of curves in the spline.</summary>
    private int CurveCount
    {
        get
        {
            return (points.Length - 1) / 3;
        }
    }

    public Vector3 GetPoint(float t)
    {
        int i = CurveIndex(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    private Vector3 GetVelocity(float t)
    {
        int i = CurveIndex(ref t);
        // As in BezierCurve, subtracting the transformed origin leaves a direction.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) -
               transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Turns t over the whole spline into the first point of its curve, leaving t within that
    /// curve. For example, with two curves t = 0.75 is halfway along the second curve.
    /// </summary>
    private int CurveIndex(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * CurveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}

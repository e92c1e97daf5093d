/*
 * Holds four local-space control points and returns world-space cubic Bezier points, velocities
 * and unit directions through the static Bezier helpers.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    public Vector3[] points;

    public BezierCurve()
    {
    }

    public Vector3 GetPoint(float t)
    {
        // Reads indexes 0 to 3, so points needs at least four entries.
        return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        // The derivative is transformed as a point, so subtracting transform.position removes the
        // translation and keeps only rotation and scale.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)) -
               transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public void Reset()
    {
        points = new[]
        {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f),
            new Vector3(4f, 0f, 0f)
        };
    }
}

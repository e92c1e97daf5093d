using UnityEngine;

/// <summary>
/// Spline decorator.
/// </summary>
public class SplineDecorator : MonoBehaviour
{
    /// <summary>
    /// BezierSpline to be traversed
    /// </summary>
    public BezierSpline spline;

    /// <summary>
    /// How many items per curve in the spline
    /// </summary>
    public int frequency;

    /// <summary>
    /// Whether the decorator items look forward along the SplinePath
    /// </summary>
    public bool lookForward;

    /// <summary>
    /// Items to place at the curve spacing
    /// </summary>
    public Transform[] items;

    public SplineDecorator()
    {
    }

    private void Awake()
    {
        //Check for presence
        if (frequency <= 0 || items == null || items.Length == 0)
        {
            return;
        }

        float stepSize;

        //Calc stepsize
        stepSize = frequency*items.Length;

        // A looped spline divides by the count so the last item does not land on the first. An
        // open one divides by count − 1 so the items reach both ends. For example, 2 × 3 open
        // items sit at t = 0, 0.2 … 1. A single item stays at t = 0 with no division by zero.
        if (spline.Loop || stepSize == 1f)
        {
            stepSize = 1f/stepSize;
        }
        else
        {
            stepSize = 1f/(stepSize - 1f);
        }

        int j = 0;
        for (var i = 0; i < frequency; i++)
        {
            for (int k = 0; k < items.Length; k++)
            {
                //Create new transform and position it along spline
                Transform item = Instantiate(items[k]);
                // j runs across every copy, so the item types repeat in array order along the
                // spline.
                Vector3 point = spline.GetPoint(j*stepSize);
                item.transform.localPosition = point;
                //Rotate along spline path
                if (lookForward)
                {
                    item.transform.LookAt(point + spline.GetDirection(j*stepSize));
                }
                //Make it a child 
                item.transform.parent = transform;
                j++;
            }
        }
    }
}

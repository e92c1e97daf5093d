/*
 * Moves this object along a BezierSpline each frame, advancing progress from 0 to 1 by elapsed
 * time over duration, then stopping, wrapping or bouncing back by mode.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{

    public BezierSpline spline;

    public float duration;
    public bool lookForward;

    public SplineWalkerMode mode;

    private float progress;

    private bool goingForward = true;

    public SplineWalker()
    {
    }

    private void Update()
    {
        if (goingForward)
        {
            // With duration 4, each second adds 0.25, so one pass takes four seconds.
            progress += Time.deltaTime / duration;
            if (progress > 1f)
            {
                if (mode == SplineWalkerMode.Once)
                {
                    progress = 1f;
                }
                else if (mode == SplineWalkerMode.Loop)
                {
                    progress -= 1f;
                }
                else
                {
                    // Reflects the overshoot: progress 1.1 becomes 0.9 and the walker turns back.
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;
            if (progress < 0f)
            {
                // Reflects at the start as well, so -0.05 becomes 0.05.
                progress = -progress;
                goingForward = true;
            }
        }

        Vector3 position = spline.GetPoint(progress);
        transform.localPosition = position;
        if (lookForward)
        {
            transform.LookAt(position + spline.GetDirection(progress));
        }
    }
}

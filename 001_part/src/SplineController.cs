using UnityEngine;

/// <summary>
/// Base of the spline testers: the forces and steps of the path they predict.
/// </summary>
public class SplineController : MonoBehaviour
{
    /// <summary>Upward acceleration; negative pulls down.</summary>
    public float gravityForce = -9.81f;
    /// <summary>Physics ticks that one predicted segment covers.</summary>
    public int predictionStep = 5;
    /// <summary>Physics ticks that the whole prediction covers.</summary>
    public int predictionLength = 100;
}

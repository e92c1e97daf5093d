/*
 * Starts the rigidbody moving along its forward axis at initSpeed, and in the editor draws the
 * predicted flight by stepping gravity along world up plus accelScale along accelDirection's
 * forward.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SplineTester : SplineController {
    public float initSpeed;
    public float accelScale;
    public Transform accelDirection;

    void Awake() {
        GetComponent<Rigidbody>().velocity = transform.forward * initSpeed;
    }

    void OnDrawGizmos() {
        if (accelDirection && predictionStep > 0) {
            Vector3 p0 = transform.position;
            Vector3 accel = gravityForce * Vector3.up + accelScale * accelDirection.forward;
            Vector3 v = transform.forward * initSpeed;
            Vector3 p1;

            for (int i = 0; i < predictionLength; i += predictionStep) {
                // Each pass covers predictionStep fixed steps, updating velocity before position;
                // predictionLength 100 with step 10 draws ten segments.
                v += accel * Time.fixedDeltaTime * predictionStep;
                p1 = p0 + v * Time.fixedDeltaTime * predictionStep;
                Gizmos.DrawLine(p0, p1);
                p0 = p1;
            }
        }
    }
}

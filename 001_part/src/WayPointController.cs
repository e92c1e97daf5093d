/*
 * Exposes itself through a static instance and builds a four-point path by picking one random
 * transform from each stage array in order.
 */
using UnityEngine;

public class WaypointController : MonoBehaviour {

    public Transform[] beginning;
    public Transform[] second;
    public Transform[] third;
    public Transform[] end;
    public static WaypointController instance;

	void Awake ()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
	}
	
	void Update () 
    {
	
	}

    public Transform[] CreatePath()
    {
        Transform[] allWaypoints = new Transform[4];
        allWaypoints[0] = ReturnElement(beginning);
        allWaypoints[1] = ReturnElement(second);
        allWaypoints[2] = ReturnElement(third);
        allWaypoints[3] = ReturnElement(end);
        return allWaypoints;
    }

    Transform ReturnElement(Transform[] transforms)
    {
        // The integer overload excludes its maximum, so a three-element array gives 0 to 2; each
        // array must be non-empty.
        int ran = Random.Range(0, transforms.Length);
        Transform t = transforms[ran];
        return t;
    }
}

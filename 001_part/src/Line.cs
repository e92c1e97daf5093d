/*
 * A component that only stores two endpoint positions, p0 and p1.
 */
using UnityEngine;

public class Line : MonoBehaviour
{

    public Vector3 p0, p1;

}

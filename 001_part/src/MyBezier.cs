/*
 * Holds a four-slot Transform array for the Inspector and runs no logic.
 */
using UnityEngine;

public class MyBezier : MonoBehaviour
{
    public Transform[] trans = new Transform[4];

    void Awake()
    {

    }
}

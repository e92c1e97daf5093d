using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the moving actors: a stack of state methods of which the top one runs each frame.
/// </summary>
public class AI : MonoBehaviour
{
    /// <summary>How fast the actor moves along its path.</summary>
    public float speed = 2f;
    /// <summary>Where the actor is sent next; LevelManager sets it when it places a virus.</summary>
    public Vector3 newPosition;

    /// <summary>The state methods; the top one is the current state.</summary>
    protected Stack<Action> states = new Stack<Action>();
    protected Transform myTransform;
    protected Rigidbody myRB;

    /// <summary>
    /// Caches the transform and the rigidbody that the states move.
    /// </summary>
    protected void AISetup()
    {
        myTransform = transform;
        myRB = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Runs the current state, if there is one.
    /// </summary>
    protected void DoState()
    {
        if (states.Count > 0)
        {
            states.Peek()();
        }
    }

    /// <summary>
    /// Returns the current state, or null when the stack is empty.
    /// </summary>
    public Action GetCurrentState()
    {
        return states.Count > 0 ? states.Peek() : null;
    }
}

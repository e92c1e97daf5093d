/*
 * Returns a detachable piece to its place: while explode is set, physics moves it for half a
 * second, then it goes back to its original local position, turns kinematic and is deactivated.
 * Enabling the piece runs the same reset, so a reused piece starts in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VirusPiece : MonoBehaviour
{
    private Vector3 origPos;
    /// <summary>The rigidbody that will be interacted with</summary> 
    public Rigidbody rig;
    /// <summary>The particle system of the detachable piece</summary> 
    private ParticleSystem[] particles;
    public bool explode;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        origPos = transform.localPosition;
    }

    void Update()
    {
        if (explode)
        {
            StartCoroutine("WaitToReset");
        }
    }

    IEnumerator WaitToReset()
    {
        rig.isKinematic = false;
        yield return new WaitForSeconds(0.5f);
        Reset();
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        explode = false;
        rig.isKinematic = true;
        transform.localPosition = origPos;
    }

    public void OnEnable()
    {
        Reset();
    }
}

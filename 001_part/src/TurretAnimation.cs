/*
 * Turns off its Animator in Start, so nothing plays until something enables it again. The two
 * coroutines only log, wait three seconds and log again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretAnimation : MonoBehaviour
{
    Animator anim;

	// Use this for initialization
	public void Start ()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;

        

    }

    public IEnumerator TurretDisappear()
    {
        Debug.Log("Turret Disappearing");
        yield return new WaitForSeconds(3);
        Debug.Log("Done");
    }

    IEnumerator TurretAppear()
    {
        Debug.Log("Turret Appearing");
        yield return new WaitForSeconds(3);
        Debug.Log("Done");
    }
}

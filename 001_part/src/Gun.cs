/*
 * Restarts the GunShot animation state from its beginning on every Shoot call.
 */
using UnityEngine;

public class Gun : MonoBehaviour 
{
    Animator anim;
	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
       
	}


    public void Shoot()
    {
        anim.Play("GunShot", -1, 0f);
    }
	

}

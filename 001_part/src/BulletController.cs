/*
 * Sends a bullet in a straight line toward the target it was given, and damages a virus of the
 * matching type on contact. TurretController.Spawn creates it and calls SetTarget. The first
 * FixedUpdate fixes the direction once, and later steps only check whether the bullet should be
 * removed. A Boss hit deals one damage and leaves the bullet alive.
 */
using UnityEngine;
using UnityBase;

public class BulletController : AI
{
    public VirusType myTargetType;
    [Editable("The impact sounds that plays while going along bullet path")]
    public AudioClip[] impactSounds;
    AudioSource audioSource;
    public GameObject myTarget;
    bool foundTarget;

    Vector3 dir;
    bool dirSet;

    public int destroyOffset = 3;

	// Use this for initialization
	void Start ()
    {
        AISetup();

        audioSource = GetComponent<AudioSource>();
    }
	
	void FixedUpdate ()
    {
        if (!dirSet)
        {
            // Bullets only travel leftwards; a target that is gone, or at or to the right of the
            // bullet, gets the bullet destroyed instead.
            if (myTarget != null && myTarget.transform.position.x < myTransform.position.x)
            {
                dir = myTarget.transform.position - myTransform.position;
            }
            else
            {
                Destroy(this.gameObject);
            }
            

            // The speed is the same at any distance because the direction is normalized; an offset
            // of (-6, 8, 0) becomes (-0.6, 0.8, 0) times speed.
            myRB.velocity = dir.normalized * speed;
            dirSet = true;
        }

		// The bullet is also removed once it has passed more than destroyOffset units to the left
		// of its target. With the target at x = 5 and destroyOffset 3, a bullet at x = 1.9 gives
		// 4.9 < 5 and is destroyed.
		if(myTarget == null || !myTarget.activeInHierarchy || transform.position.x + destroyOffset < myTarget.transform.position.x)
        {
            Destroy(this.gameObject);
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Virus")
        {
            // Destroy takes effect only after the current update loop, so foundTarget stops a
            // second overlapping trigger from dealing another hit.
            if (!foundTarget)
            {
                // From wave 10 on, bullets never damage viruses.
                if(PlayerSaveHandler.instance.wave < 10)
                {
                    if (col.gameObject.GetComponent<VirusController>().type == myTargetType)
                    {
                        VirusController virus = col.gameObject.GetComponent<VirusController>();
                        virus.TakeDamage(1);

                        

                        Destroy(this.gameObject);

                        foundTarget = true;

                        if (GameManager.instance.GetIsSoundOn() && audioSource.enabled)
                        {
                            // Played from an object of its own, so the sound goes on after this
                            // bullet is destroyed.
                            AudioSource.PlayClipAtPoint(impactSounds[Random.Range(0, impactSounds.Length)], myTransform.position, audioSource.volume);
                        }
                    }
                }

                
                
            }
        }
        else if(col.tag == "Boss")
        {
            col.gameObject.GetComponent<FinalBossController>().TakeDamage(1);
        }
    }

    public void SetTarget(GameObject v, VirusType t)
    {
        myTargetType = t;
        myTarget = v;
    }
}

/*
 * Holds the final boss's health and reacts to damage. TakeDamage lowers health, raises the
 * animator's Knockback flag each time accumulated damage reaches knockbackThreshold, and calls
 * Explode once health drops to zero. Explode turns off the animator and hands every child
 * Rigidbody to physics with an explosion force. The static instance is set in Start, so other
 * scripts can only reach it after that.
 */
using UnityEngine;

public class FinalBossController : MonoBehaviour
{
    public static FinalBossController instance;
    Animator anim;

    [Editable("The amount of health the boss has")]
    public int health = 50;

    [Editable("The amount of damage that the boss takes to send him straight into a knockback")]
    public int knockbackThreshold = 10;

    public bool newState = true;
    public bool attacking;
    public FinalBossStates curState;
    public FinalBossStates previousState;
    bool hasMoved;

    Step lastStep = Step.Right;

    public Transform spawnPoint_L;
    public Transform spawnPoint_R;
    public float destructibleExplosionForce = 10f;
    [Editable("The explosion radius when the virus is attacked")]
    public float explosionRadius = 5f;

    public bool explode = false;
    int dmgCount;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;    
        anim = GetComponent<Animator>();
        curState = FinalBossStates.Idle;
    }

    public void Shake()
    {
        Camera.main.gameObject.GetComponent<Shake>().MinorShake(0.05f);
    }

    public void Explode()
    {
        explode = true;

        // Disabling the animator stops it from driving child transforms, so the physics bodies can
        // move freely.
        anim.enabled = false;

        Debug.Log("Explode");

        var rigidBodies = GetComponentsInChildren<Rigidbody>();

        foreach (var body in rigidBodies)
        {
            // Kinematic bodies ignore forces, so this must come before AddExplosionForce.
            body.isKinematic = false;
            body.AddExplosionForce(destructibleExplosionForce, transform.position, explosionRadius);
        }
    }

    

    void SetColour()
    {
        

        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.material.color = ChooseColour();
        }
        
    }

    UnityEngine.Color ChooseColour()
    {
        // Random.Range with ints excludes the upper bound, so it returns 0 to 3, and each value
        // maps to one colour.
        switch (Random.Range(0, 4))
        {
            case 0:
                return LevelManager.instance.vtBlue;
            case 1:
                return LevelManager.instance.vtGreen;
            case 2:
                return LevelManager.instance.vtPurple;
            case 3:
                return LevelManager.instance.vtYellow;
            default:
                return LevelManager.instance.vtBlue;
        }
    }

    public void TakeDamage(int dmg)
    {
        health -= dmg;
        dmgCount += dmg;

        // Every knockbackThreshold of damage sends the boss into a knockback, and the count
        // starts again.
        if (dmgCount >= knockbackThreshold)
        {
            anim.SetBool("Knockback", true);
            dmgCount = 0;
        }

        // The explode flag stops hits after death from running Explode again.
        if (health <= 0 && !explode)
        {
            Explode();
        }
    }
}

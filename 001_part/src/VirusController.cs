using System;
using UnityEngine;

/// <summary>Controls the Virus Attacks.</summary>
public class VirusController : AI
{
    /// <summary>The health of the virus.</summary> 
    public int health = 1; 
    /// <summary>Before the virus attacks it is wandering -> this is the speed it goes during this time.</summary> 
    [Editable("Before the virus attacks it is wandering -> this is the speed it goes during this time.")]
    public float wanderSpeed = 2f;
    /// <summary>How much health the virus has with no shield -> should be proportionate to the # of detachables.</summary> 
    [Editable("How much health the virus has with no shield -> should be proportionate to the # of detachables.")]
    public int baseHealth = 7;
    /// <summary>
    /// Only the y component is read, by MoveToPosition, as the height of the arc at its midpoint.
    /// </summary>
    private Vector3 bending = Vector3.up;

    public VirusType type;
    public BoxCollider pool;
    public bool isShielded;
    /// <summary>This object is the representation of the shield that will be turned on when a shield is applicable</summary>
    [Editable("This object is the representation of the shield that will be turned on when a shield is applicable")]
    public Shield shield;
    /// <summary>This should be a prefab of a point that drops when the virus is destroyed</summary>
    [Editable("This should be a prefab of a point that drops when the virus is destroyed")]
    public GameObject point;

    private Camera cam;

    private Vector3 newWanderDir;
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    private float maxScreenPosY;
    private float minScreenPosY;
    private float wanderTimer;
    private Transform[] path;
    public bool startAttack; //When the environment has chosen to start the attack
    public bool inactive;//when the virus is being put in the pool.
    public bool attacking; //to signal that this is the virus that will be attacking
    private Color myColour;
    private Vector3 origPos;
    private float progress; //a measure of the percentage of the way between points
    private bool isTargeted;
    private int detachableCount; //Count for how many detachers there are
    private int count;//for travelling along path;

    /// <summary>
    /// Runs once per object; a pooled virus that is reused gets its health reset by TakeDamage and
    /// DetermineShieldActivation instead.
    /// </summary>
    void Start()
    {
        //find the main camera
        health = baseHealth;
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        float distance = Vector3.Distance(transform.position, cam.transform.position);

        //find the min max Y on screen where the ai is physically able to be in
        Vector2 minCheck = cam.ViewportToWorldPoint(new Vector3(0, 0, distance));
        Vector2 maxCheck = cam.ViewportToWorldPoint(new Vector3(1, 1, distance));

        // Keeps one world unit of margin inside the top and bottom edges of the view at the
        // virus's depth.
        maxScreenPosY = maxCheck.y - 1f;
        minScreenPosY = minCheck.y + 1f;

        AISetup();

        StartWander();

        // Wander sits at the bottom of the state stack. StartAttack pushes Attack over it, and
        // PopState drops back to it.
        states.Push(Wander);
    }

    void Update()
    {
        // Set while the virus is despawned after dying. SplitVirus clears it when the object is
        // reused.
        if (inactive == false)
        {
            DoState();
        }
    }

    private void Wander()
    {
        wanderTimer += Time.deltaTime;

        float dist = Vector3.Distance(newWanderDir, gameObject.transform.position);

        // A new target is chosen every 3 seconds, or once the virus is within 0.1 units of the
        // current one.
        if (wanderTimer >= 3f || dist <= 0.1f)
        {
            // Bounds are re-read each time because AddSurvivor and RepositionViruses swap the pool
            // collider.
            SetMinMax();
            SetWanderVariables();
            wanderTimer = 0f;
        }

        transform.position = Vector3.MoveTowards(transform.position, newWanderDir, wanderSpeed * Time.deltaTime);
    }

    private void SetMinMax()
    {
        float extentsX = pool.bounds.extents.x;
        float extentsY = pool.bounds.extents.y; //y direction for this size

        // Extents are half sizes. A pool 6 wide centred at x = 1 gives minX -2 and maxX 4.
        minX = pool.transform.position.x - extentsX;
        maxX = pool.transform.position.x + extentsX;
        minY = pool.transform.position.y - extentsY;
        maxY = pool.transform.position.y + extentsY;
    }

    public void SetWanderVariables()
    {
        // z is kept so wandering stays in the virus's current plane.
        newWanderDir = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), transform.position.z);
    }

    private void OnCollisionEnter(Collision hit)
    {
        if (GetCurrentState() == Wander && hit.gameObject.tag == "Virus")
        {
            print("Bounce");
        }
    }

    public void StartWander()
    {
        SetMinMax();
        SetWanderVariables();
        startAttack = false;
    }

    public void PopState()
    {
        states.Pop();
    }

    public void SetType(VirusType newType)
    {
        type = newType;

        switch (type)
        {
            case VirusType.Blue:
                SetColour(LevelManager.instance.vtBlue);
                break;
            case VirusType.Green:
                SetColour(LevelManager.instance.vtGreen);
                break;
            case VirusType.Yellow:
                SetColour(LevelManager.instance.vtYellow);
                break;
            case VirusType.Purple:
                SetColour(LevelManager.instance.vtPurple);
                break;
        }
    }

    private void SetColour(Color color)
    {
        myColour = color;

        Renderer[] allRenderers = GetComponentsInChildren<Renderer>();

        foreach(Renderer i in allRenderers)
        {
            // Shield renderers are skipped, because ActivateShield gives them their own
            // translucent tint.
            if(i.tag != "Shield")
            {
                // Reading material gives each renderer its own material instance, so other viruses
                // sharing the material keep their colour.
                i.material.color = color;
            }
        }
    }

    public void ResetProgress()
    {
        progress = 0;
    }

    public void SetTargeted(bool targeted)
    {
        this.isTargeted = targeted;
    }

    public bool GetIsTargeted()
    {
        return isTargeted;
    }

    /// <summary>
    /// Walks path indices 0 to 3, so the path needs at least four points. Attack stays on the state
    /// stack after the last point; AddSurvivor or SplitVirus pops it.
    /// </summary>
    void Attack()
    {
        bool finished = MoveAlongSpline(count);

        if (finished)
        {
            if (count < 3)
            {
                count++;
            }
            else
            {
                count = 0;
                print("Finished");
                attacking = false;
                isTargeted = false;
            }
        }
    }

    protected bool MoveAlongSpline(int i)
    {
        transform.position = Vector3.MoveTowards(transform.position, path[i].position, speed * Time.deltaTime);

        float dist = Vector3.Distance(transform.position, path[i].position);

        if (dist < .2f)
        {
            return true;
        }

        return false;
    }

    public void StartAttack()
    {
        attacking = true;
        startAttack = true;
        // A fresh path is built for every attack.
        path = WaypointController.instance.CreatePath(); //give every ai their collection of waypoints
        states.Push(Attack);
    }

    public void ActivateShield()
    {
        shield.gameObject.SetActive(true);

        // Uses the virus colour at 30% alpha, so SetType must have run first.
        Color col = new Color(myColour.r, myColour.g, myColour.b, 0.3f);

        shield.GetComponent<Renderer>().material.color = col;
        isShielded = true;
    }

    public void TakeDamage(int dmg)
    {
        health -= dmg;

        // Below baseHealth, each hit detaches one more group. detachableCount stops at baseHealth
        // - 1, which is 6 with the default of 7.
        if (health < baseHealth && health > 0)
        {
            GetComponent<Group>().DestroyGroup(detachableCount);
            if (detachableCount < baseHealth - 1)
            {
                detachableCount++;
            }
        }

        else if (health <= 0) //move the entire v back to it's resting positon
        {
            print("virus died");
            // Health is restored before despawning so the pooled object comes back full.
            health = baseHealth;
            ResetProgress(); //reset progress back to 0
            // The reused virus detaches its pieces from the first again and starts a new path at
            // its first point.
            detachableCount = 0;
            count = 0;
            attacking = false; //the attack is now over
            SetTargeted(false);
            ResetVirus();
            // Set before Despawn so Update stops driving the state machine.
            inactive = true;

            if (LevelManager.instance.SpawnPoint())
            {
                Instantiate(point, transform.position, Quaternion.identity);
            }

            // Kills and survivors both count here. WaitToSplit waits for the total to reach
            // VIRUS_NUMBER.
            LevelManager.instance.virusAttackCount += 1;
            SimplePool.Despawn(gameObject, LevelManager.instance.outofSight);
        }

        else if (health == baseHealth)
        {
            // Reached only when health lands exactly on baseHealth, so hits above it wear down the
            // shield without detaching pieces.
            isShielded = false;
            shield.DestroyShield();
        }
    }

    public void ResetVirus()
    {
        GetComponent<Group>().ActivateAllGroups();
    }
    
    void MoveToPosition()
    {
        float startTime = Time.time;

        while (Time.time < startTime + speed)
        {
            Vector3 center = Vector3.Lerp(transform.position, newPosition, (Time.time - startTime) / speed);
            center.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - startTime) / speed) * Mathf.PI);
            transform.position = center;
        }
    }
}

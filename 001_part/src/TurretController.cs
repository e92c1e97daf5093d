/*
 * Runs one turret: during an attack it fires a volley at currentTarget every attackRate seconds,
 * and in the Selection view it takes a new virus type from a released VirusSelection and recolours
 * itself. TurretVisibility writes currentTarget, TurretStage reads it every frame to aim, and
 * Spawn passes it to each bullet with the type. An upgrade switches which entry of stages is
 * active, then refreshes the spawn points, renderers and colour from that stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityBase;

public class TurretController : MonoBehaviour {

    public const int MAX_GUNS = 4;
    public const int MAX_UPGRADE = 2;
    /// <summary>
    /// UpdateSpawnPoints resets this to the number of spawn points in the active stage.
    /// MultipleAttacks fires one gun and one bullet per unit, so the stage needs at least this many
    /// Gun children.
    /// </summary>
    [Editable("The number of active turrets (this should increase on its own)")]
    [Range(1, 4)] public int activeTurrets = 1;
    [Editable("How long between attacks")]
    public float attackRate = 1.0f;

    public VirusType myTarget;

    /// <summary>
    /// The timer keeps counting while there is no target, so once attackRate has passed, the first
    /// shot comes on the frame a target is assigned.
    /// </summary>
    float attackTimer = 0f;
    public GameObject currentTarget;
    

    /// <summary>
    /// Attack sets this, and the next Update then drops currentTarget. Each target therefore gets
    /// one volley before TurretVisibility has to choose again.
    /// </summary>
    bool shotTarget = false;
    bool selectionActive;
    Animator anim;

    List<Renderer> renderers = new List<Renderer>();

    [SerializeField] GameObject bullet;
    GameObject bulletRef;

    [Editable("The sounds that play when a bullet is fired")]
    public AudioClip[] shotSounds;
    [Editable("The sound that plays when you upgrade a gun")]
    public AudioClip gunUpgrade;
    [Editable("The sound that plays when you upgrade a gun")]
    public AudioClip reloadSound;
    [Editable("The sound that plays when you upgrade a gun")]
    public AudioClip colorChange;
    AudioSource audioSource;

    public GameObject[] stages;
    /// <summary>
    /// Index of the active entry in stages; UpgradeTurret raises it by one per call.
    /// </summary>
    public int upgradeStage;

    List<Transform> curSpawnPoints = new List<Transform>();

    int shotCount = 1;

    /// <summary>
    /// Turrets aimed at the same virus type, which TurretVisibility reads to share out targets.
    /// CheckForSameTurrets fills the list, and every Selection-view frame before wave 10 empties
    /// it.
    /// </summary>
    public List<TurretController> similarTurrets = new List<TurretController>();

    void Awake()
    {
        anim = GetComponent<Animator>();

        UpdateRenderers();
        UpdateSpawnPoints();
    }

    // Use this for initialization
    void Start ()
    {
        audioSource = GetComponent<AudioSource>();

        ChangeColour();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(LevelManager.instance.currentView == CameraView.Selection && PlayerSaveHandler.instance.wave < 10)
        {
            selectionActive = true;
            similarTurrets.Clear();
            
        }
        else
        {
            selectionActive = false;
        }

        if (!selectionActive)
        {
            if (LevelManager.instance.isAttacking)
            {
                attackTimer += Time.deltaTime;
                if (attackTimer >= attackRate && currentTarget != null)
                {
                    Attack();
                    attackTimer = 0f;
                }

                if (currentTarget != null)
                {
                    // A target is also released once it is to the right of the first spawn point,
                    // for example a target at x = 4 against a spawn point at x = 3.
                    if (shotTarget || currentTarget.transform.position.x > curSpawnPoints[0].position.x)
                    {
                        currentTarget = null;
                        shotTarget = false;
                    }
                }

            }
            else
            {
                currentTarget = null;
                shotTarget = false;
            }
        }
	}

    public void Attack()
    {
        // This needs a Shake component on the main camera; on wave 10 the turret fires without the
        // shake.
        if (PlayerSaveHandler.instance.wave != 10)
        {
            Camera.main.GetComponent<Shake>().MinorShake(0.05f);
        }
        MultipleAttacks();
        shotTarget = true;
    }

    public void MultipleAttacks()
    {
        if (currentTarget != null)
        {
            stages[upgradeStage].GetComponent<TurretStage>().target = this.currentTarget.transform;
            
        }
        Gun[] guns = stages[upgradeStage].GetComponentsInChildren<Gun>();

        if (GameManager.instance.GetIsSoundOn())
        {
            // One random shot sound plays per volley, not one per gun.
            audioSource.clip = shotSounds[Random.Range(0, shotSounds.Length)];
            audioSource.Play();
        }

        for (int i = 0; i < activeTurrets; i++)
        {
            guns[i].Shoot();
            Spawn(curSpawnPoints[i]);
        }
        
    }

    public void Spawn(Transform spawnPoint)
    {
        // The bullet starts with the stage's current tilt and is created as a child of this
        // turret.
        Quaternion turretRot = Quaternion.Euler(0f, 0f, stages[upgradeStage].GetComponent<TurretStage>().rotateView);
        bulletRef = Instantiate<GameObject>(bullet, spawnPoint.position, turretRot, this.transform);
        bulletRef.GetComponent<BulletController>().SetTarget(currentTarget, myTarget);
    }

    void UpdateSpawnPoints()
    {
        curSpawnPoints.Clear();

        foreach(Transform t in stages[upgradeStage].GetComponentsInChildren<Transform>())
        {
            if(t.tag == "BulletSpawn")
            {
                curSpawnPoints.Add(t);
            }
        }
        activeTurrets = curSpawnPoints.Count;
    }

    public void CheckForSameTurrets()
    {
        foreach (TurretController c in LevelManager.instance.turrets)
        {
            // Turrets are told apart by object name, so any turret with the same name as this one
            // is left out.
            if (c.gameObject.name != this.gameObject.name)
            {
                if (c.myTarget == this.myTarget)
                {
                    similarTurrets.Add(c);
                }
            }
        }
    }

    public void UpgradeTurret()
    {
        upgradeStage++;
        UpdateStage();
        if (GameManager.instance.GetIsSoundOn())
        {
            StartCoroutine(PlayUpgradeSounds());
        }
        
    }

    IEnumerator PlayUpgradeSounds()
    {
        audioSource.clip = gunUpgrade;
        audioSource.Play();
        // Waits for the length of the upgrade clip, so the reload sound follows it instead of
        // cutting it off.
        yield return new WaitForSeconds(audioSource.clip.length);
        audioSource.clip = reloadSound;
        audioSource.Play();



    }

    void UpdateStage()
    {
        anim.Play("TurretUpgrade", -1, 0f);

        foreach(GameObject t in stages)
        {
            if(t == stages[upgradeStage])
            {
                t.SetActive(true);

            }
            else
            {
                t.SetActive(false);
            }
        }

        // This runs after the new stage is active, because GetComponentsInChildren skips inactive
        // children and would miss the stage's spawn points and renderers.
        UpdateSpawnPoints();

        UpdateRenderers();

        ChangeColour();
    }

    void UpdateRenderers()
    {
        // The list is appended to without clearing, so renderers gathered from earlier stages stay
        // in it and are tinted too.
        foreach(Renderer r in GetComponentsInChildren<Renderer>())
        {
            if(r.tag == "TurretType")
            {
                renderers.Add(r);
            }
        }

    }

    void ChangeColour()
    {
        anim.Play("ColourDrop", -1, 0f);

        if (GameManager.instance.GetIsSoundOn())
        {
            audioSource.clip = colorChange;
            audioSource.Play();
        }

        // Any other VirusType leaves the colours as they are, though the animation and sound still
        // play.
        switch (myTarget)
        {

            case VirusType.Blue:
                foreach (Renderer r in renderers)
                {
                    r.material.color = LevelManager.instance.vtBlue;
                }
                break;

            case VirusType.Green:
                foreach (Renderer r in renderers)
                {
                    r.material.color = LevelManager.instance.vtGreen;
                }
                break;

            case VirusType.Yellow:
                foreach (Renderer r in renderers)
                {
                    r.material.color = LevelManager.instance.vtYellow;
                }
                break;

            case VirusType.Purple:
                foreach (Renderer r in renderers)
                {
                    r.material.color = LevelManager.instance.vtPurple;
                }
                break;
        }

    }

    void OnTriggerStay(Collider other)
    {
        if (selectionActive)
        {
            // This runs every physics step while a VirusSelection overlaps, but the type is taken
            // only once the selection is no longer being dragged.
            if (other.gameObject.GetComponent<VirusSelection>() != null)
            {
                if (other.gameObject.GetComponent<VirusSelection>().isDragging == false)
                {
                    VirusSelection virus = other.GetComponent<VirusSelection>();
                    myTarget = virus.type;
                    virus.WasUsed();
                    StartCoroutine(WaitForColorChange());

                }
            }
        }


    }

    IEnumerator WaitForColorChange()
    {
        yield return new WaitForSeconds(0.1f);
        ChangeColour();
    }

    #region Animation Triggers

    public void TurnOnAnimator()
    {
        anim.enabled = true;

    }

    public void TurretDisappear()
    {
        // A normalized time of float.NegativeInfinity starts the state from the beginning only if
        // it is not already playing; otherwise the state carries on.
        anim.Play("PickDone", -1, float.NegativeInfinity);

    }

    public void TurretOpen()
    {

        anim.Play("PickVirus", -1, float.NegativeInfinity);

    }

    public void TurretAppear()
    {
        anim.Play("NewTurret", -1, float.NegativeInfinity);

    }

    public void PlaySound(AudioClip clip)
    {
        if (GameManager.instance.GetIsSoundOn())
        { 
              audioSource.PlayOneShot(clip);
        }
    }

    public void DeactivateGameObject()
    {
        gameObject.SetActive(false);
    }

    public void ActivateGameObject()
    {
        gameObject.SetActive(true);
    }

    public void ChooseFollowingAnimation()
    {
        // The pick animation opens only in the Selection view and not on wave 10; in the Game view
        // the method only logs.
        if(LevelManager.instance.currentView == CameraView.Selection && PlayerSaveHandler.instance.wave != 10)
        {
            TurretOpen();
        }
        else if (LevelManager.instance.currentView == CameraView.Game)
        {
            Debug.Log("Do nothing");
        }

    }


    #endregion
}

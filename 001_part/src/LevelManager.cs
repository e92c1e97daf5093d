using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;

/// <summary>Controls the interaction between the scene and the manner in which the viruses are spawned and interact with the turrets.</summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>How many viruses are allowed through before failure</summary>
    [Editable("How many viruses are allowed through before failure")]
    public int livesMax;
    /// <summary>Where the virus leaves the screen</summary>
    public Transform outofSight;
    /// <summary> The time between viruses attacking</summary>
    [Editable("The time between viruses attacking")]
    public float attackRate = 0.5f;
    /// <summary>The number of viruses that have completed their attack</summary>
    public int virusAttackCount;
    /// <summary>The number of rounds before difficulty increases (gives viruses shield etc.)</summary>
    [Editable("The number of rounds before difficulty increases (gives viruses shield etc.)")]
    public int roundsBeforeIncrease = 2; //number of rounds it starts a new wave before increaseing the difficulty of the game,
    /// <summary>The amount of extra health that the virus gets from a shield (This can be increased further)</summary>
    [Editable("The amount of extra health that the virus gets from a shield (This can be increased further)")]
    public int increaseAmount = 5;
    /// <summary>The number of waves before game over</summary>
    [Editable("The number of waves before game over")]
    public int maxWaves = 10;
    /// <summary>How many points player needs to spend to get an upgrade</summary>
    [Editable("How many points player needs to spend to get an upgrade")]
    public int[] upgradeCost = new int[2];
    /// <summary>The chance (%) that a virus will spawn a point when it is killed.</summary>
    [Editable("The chance (%) that a virus will spawn a point when it is killed.")]
    public float pointChance = 50;
    /// <summary>The virus prefab</summary>
    [Editable("The virus prefab")]
    public GameObject virusPrefab;
    /// <summary>The objects in the game that represent where the virus resides when not attacking</summary>
    [Editable("The objects in the game that represent where the virus resides when not attacking")]
    public Transform wanderPool;
    /// <summary>The objects in the game that represent where the virus resides when not attacking</summary>
    [Editable("The objects in the game that represent where the virus resides when not attacking")]
    public Transform survivorPool;
    /// <summary>The objects in the game that represent where the virus resides when not attacking</summary>
    [Editable("The objects in the game that represent where the virus resides when not attacking")]
    public Transform splittingPool;
    /// <summary>All the virus in the game</summary>
    public List<VirusController> virusPool = new List<VirusController>();
    /// <summary>All attacking virus</summary>
    public List<VirusController> survivors = new List<VirusController>();
    /// <summary>All attacking turrets</summary>
    [Editable("All the attacking turrets")]
    public TurretController[] turrets;
    /// <summary>Panel that appears when the player loses.</summary>
    [Editable("Panel that appears when the player loses.")]
    public GameObject lossPanel;
    /// <summary>The current camera view</summary>
    public CameraView currentView;
    /// <summary>The previous camera view</summary>
    public CameraView previousView;

    /// <summary>Workaround to singelton because attached to game object</summary>
    public static LevelManager instance;
    /// <summary>The current lives remaining</summary> 
    public int lives;
    /// <summary>Does not really do anything at the moment -> but probably should be in the future.</summary> 
    public GameObject boss;
    public GameObject pointTip;

    /// <summary>The number of virus to be respawned into the pool</summary> 
    private int repositionCount;
    /// <summary>The number of repsawns</summary> 
    private int round;
    /// <summary>Number of initial viruses</summary> 
    private int initCount;
    /// <summary>The number of new virus to be generated through antibody</summary> 
    private int numNew;
    /// <summary>The number of new virus to be generated before counting continues with the subsequent round of virus</summary> 
    private int splitCount;
    /// <summary>The count </summary> 
    private int count;
    /// <summary> Health of the shield on viruses after they reach a certain round counter (because it can change mid-round)</summary>
    private int shieldHealth;
    
    /// <summary>The timer for the virus attack -> does not execute unless the count is less than 20 (for one wave)</summary> 
    private float attackTimer;
    /// <summary>Start the new wave</summary>
    public bool startWave;
    /// <summary>The attack sequence is on.</summary>
    public bool isAttacking;
    
    /// <summary>Determines whether a shield is required</summary> 
    public bool shield;
    
    /// <summary>Colours of the respective virus are taken from here</summary> 
    public Color vtBlue;
    public Color vtPurple;
    public Color vtYellow;
    public Color vtGreen;
    /// <summary>The probability of a virus changing to a different type.</summary>
    [SerializeField]
    private float diffVirusChance = 15;
    public bool moveFinished;

    public AudioSource audioSource;
    public AudioClip pop;

    /// <summary>Turret info for each of the attack uprounds</summary>
    public GunInfo[] turretInfo = new GunInfo[4];

    void Update()
    {
        if (startWave)
        {
            StartWave();
        }
    }


    /// <summary>Gets a reference to the singelton that controls the game as well as sets visibilty.</summary> 
    void Awake()
    {
        instance = this;

        // 20 matches VIRUS_NUMBER, the size of one wave.
        SimplePool.Preload(outofSight, virusPrefab, 20);

        lives = livesMax;

        // Only a fresh save at wave 0 builds the first pool here.
        if (PlayerSaveHandler.instance.wave == 0)
        {
            PopulateFirstWave();
        }

        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>Spawns the initial collection of viruses if the game is new for the player.</summary>
    public void PopulateFirstWave()
    {
        AddVirus(VirusType.Blue);
        AddVirus(VirusType.Green);
        AddVirus(VirusType.Yellow);
        AddVirus(VirusType.Purple);

        // Adds four viruses per call, every 0.5 s, until initCount reaches VIRUS_NUMBER / 4: five
        // calls, 20 viruses, about 2 s.
        initCount++;

        if (initCount < (PlayerSaveHandler.VIRUS_NUMBER / 4))
        {
            Invoke("PopulateFirstWave", .5f);
        }
    }

    GameObject AddVirus(VirusType t)
    {
        GameObject v = SimplePool.Spawn(virusPrefab, wanderPool.position, Quaternion.identity);
        v.GetComponent<VirusController>().SetType(t);
        v.GetComponent<VirusController>().newPosition = survivorPool.position;
        v.GetComponent<VirusController>().pool = wanderPool.GetComponent<BoxCollider>();
        virusPool.Add(v.GetComponent<VirusController>()); //the virus to the level manager
        return v;
    }

    /// <summary>Controls the count of the virus attack.</summary> 
    void StartWave()
    {
        attackTimer += Time.deltaTime;

        // Launches virusPool[count] once every attackRate seconds; at 0.5 s a wave of 20 takes
        // about 10 s. virusPool must hold at least VIRUS_NUMBER entries.
        if (attackTimer >= attackRate && count < PlayerSaveHandler.VIRUS_NUMBER)
        {
            virusPool[count].GetComponent<VirusController>().StartAttack();
            attackTimer = 0;
            count++;

        }

        else if (count >= PlayerSaveHandler.VIRUS_NUMBER)//initiate the next wave here after the survivors are decided.
        {
            StartCoroutine("WaitToSplit");
            // Cleared in the same frame so WaitToSplit starts only once.
            startWave = false;
        }
    }

    /// <summary>Waits for the completion of one wave so that the virus can be split.</summary>
    IEnumerator WaitToSplit()
    {
        // Kills and survivors both add to virusAttackCount, so this waits for every virus to
        // finish.
        yield return new WaitUntil(() => virusAttackCount >= PlayerSaveHandler.VIRUS_NUMBER);
        isAttacking = false;
        View.instance.changeView = true;

        yield return new WaitUntil(() => moveFinished == true);
        virusAttackCount = 0; //keep track of total number of virus
        moveFinished = false;
        count = 0;

        // curWave must be completed before SaveToAmazon copies it. A lost wave was saved when
        // the loss panel showed.
        if (!lossPanel.activeSelf)
        {
            PlayerSaveHandler.instance.curWave.CompleteWave(PlayerSaveHandler.instance.points, PlayerSaveHandler.instance.pointsSpawned, survivors.Count, lives, true);
            SaveToAmazon(true);
        }

        if (survivors.Count > 0)
        {
            SplitSurvivors();
        }

        else
        {
            SpawnNewPool();
        }
    }

    /// <summary>Spawn the viruses that have survived the turret attack - spawns viruses based on relation of survivor collection to 20</summary>
    void SplitSurvivors()
    {
        // Example with 3 survivors: numNew 17, rowsN 2, spliCount 5, rewardedCount 1, notSplit 5,
        // extraN 6. The first survivor spawns 5 and the other two spawn 6 each, 17 in all,
        // refilling the wave to 20. extraN always equals spliCount + 1.
        numNew = (int)PlayerSaveHandler.VIRUS_NUMBER - survivors.Count; // how many rows must be spawned
        int rowsN = 0;
        int spliCount = 0; //how many virus must spawn per survivor

        if (survivors.Count > 0)
        {
            rowsN = numNew % survivors.Count; //the number of rows that will have an extra virus (not including the normal)
            spliCount = numNew / survivors.Count; //the normal number of virus per survivor
        }

        int rewardedCount = survivors.Count - rowsN; //number of lower level splits
        int notSplit = ((survivors.Count - rowsN) * spliCount); //the number of virus left over from the non-random split

        int extraN = 0;
        if (rowsN != 0)
        {
            extraN = ((numNew - notSplit) / rowsN);
        }

        //normal number of splits -> then the extra evenly distributed out.
        if (splitCount < rewardedCount)
        {
            Split(survivors[splitCount], spliCount);
        }

        else
        {
            Split(survivors[splitCount], extraN);
        }

        // splitCount persists between Invoke calls and picks the next survivor to handle. It
        // returns to 0 after the last one.
        splitCount++;

        if (splitCount < survivors.Count)
        {
            Invoke("SplitSurvivors", .1f); //this delay was required otherwise the counts over and corrupts the repositon function (each split needs 0.2s).
        }

        else
        {
            splitCount = 0;
            StartCoroutine("WaitToEnd");
            //positions all the viruses and sets all values to default once the survivors have been spawned
        }
    }

    /// <summary>Run the virus spawns needed for the split by type - based on the number that should be spawned.</summary>
    void Split(VirusController survivor, int splits)
    {
        VirusType type = survivor.GetComponent<VirusController>().type; //starts with the survivors type
        for (int i = 0; i < splits; i++)
        {
            SplitVirus(ReturnVirus(type), survivor.transform.position);
        }
    }

    /// <summary>Spawns a split virus at an original point, and begins wandering</summary>
    void SplitVirus(VirusType type, Vector3 spawnPos)
    {
        audioSource.clip = pop;
        audioSource.Play();

        GameObject v = SimplePool.Spawn(virusPrefab, spawnPos, Quaternion.identity);
        VirusController vCon = v.GetComponent<VirusController>();
        vCon.SetType(type);
        vCon.pool = survivorPool.GetComponent<BoxCollider>();
        vCon.newPosition = survivorPool.position;
        vCon.StartWander(); //--> gives them their initial waypoint
        // A virus killed mid-attack is despawned with Attack still on its stack. Popping it makes
        // the reused object wander.
        if (vCon.GetCurrentState().Method.Name == "Attack")
        {
            vCon.PopState(); //can only pop if the state is not already at a default.
        }
        vCon.inactive = false;
    }
    
    //spawn a full pool -> only if surivivor count is zero.
    void SpawnNewPool()
    {
        // Five of each colour for a wave of 20.
        for (int i = 0; i < PlayerSaveHandler.VIRUS_NUMBER / 4; i++)
        {
            SplitVirus(VirusType.Blue, survivorPool.transform.position);
            SplitVirus(VirusType.Green, survivorPool.transform.position);
            SplitVirus(VirusType.Purple, survivorPool.transform.position);
            SplitVirus(VirusType.Yellow, survivorPool.transform.position);
            print("spawning.");
        }

        StartCoroutine("WaitToEnd");
    }

    /// <summary>Determines whether a new type should be spawned, if it does not return what was provided</summary> 
    VirusType ReturnVirus(VirusType t)
    {
        float randNum = UnityEngine.Random.Range(0f, 100f);

        // With diffVirusChance at 15, about 15 in 100 splits change type.
        if (randNum <= diffVirusChance)
        {
            return ChooseType(t);
        }

        return t;
    }

    /// <summary>Chooses a new type that is different from the one that has been passed in</summary> 
    VirusType ChooseType(VirusType t)
    {
        // The int overload excludes 4, so values 0 to 3 are drawn, one for each type. Three of
        // them differ from t, so the loop ends.
        VirusType newType = (VirusType)UnityEngine.Random.Range(0, 4);
        while (newType == t)
        {
            newType = (VirusType)UnityEngine.Random.Range(0, 4);
        }
        return newType;
    }

    /// <summary>Prepares the environment for the next wave</summary> 
    IEnumerator WaitToEnd()
    {
        yield return new WaitForSeconds(0.1f);

        survivors.Clear();
        View.instance.changeView = true;
        // Example with roundsBeforeIncrease 2 and increaseAmount 5: shieldHealth rises to 5 on the
        // second round, round is reset to 0 after repositioning, and shieldHealth rises to 10 two
        // rounds later. shield stays true once set.
        round++; //what gets passed in for the round number

        if (round >= roundsBeforeIncrease)
        {
            shield = true;
            shieldHealth += increaseAmount;
        }

        RepositionViruses();
        // Lives refill now, while RepositionViruses is still running on its 0.1 s Invoke chain.
        lives = livesMax;
    }

    /// <summary>Repositions the virus for wandering and gives the shield needed -> all virus must shield if round 8 or greater</summary> 
    void RepositionViruses()
    {
        virusPool[repositionCount].pool = wanderPool.GetComponent<BoxCollider>();
        virusPool[repositionCount].StartWander();
        virusPool[repositionCount].ResetVirus();
        DetermineShieldActivation(virusPool[repositionCount]);
        repositionCount++;

        // Handles one virus every 0.1 s, so 20 take about 2 s.
        if (repositionCount < PlayerSaveHandler.VIRUS_NUMBER)
        {
            Invoke("RepositionViruses", .1f);
        }

        else
        {
            // round is reset only after the last virus, because DetermineShieldActivation reads it
            // for each one.
            if (round >= roundsBeforeIncrease)
            {
                round = 0;
            }
            repositionCount = 0;
        }
    }

    void DetermineShieldActivation(VirusController v)
    {
        // shieldHealth is added even when no shield is shown; it stays 0 until the first increase.
        v.health = shieldHealth + v.baseHealth;
        if (round >= roundsBeforeIncrease || shield)
        {
            v.ActivateShield(); //do after the wave
        }
    }

    /// <summary>Starts the attacking wave (run from UI button)</summary> 
    public void StartAttack()
    {
        View.instance.changeView = true;
        isAttacking = true;

        // From wave 9 on, the view changes but no viruses are launched.
        if (PlayerSaveHandler.instance.wave < 9)
        {
            startWave = true;
            CheckSimilarTurrets();
        }
    }

    /// <summary>Adds survivors to the survivor collection</summary> 
    public void AddSurvivor(VirusController b)
    {
        survivors.Add(b);

        if (survivorPool.GetComponent<BoxCollider>() != null)
        {
            b.pool = survivorPool.GetComponent<BoxCollider>(); //changing the virus pool
        }

        b.attacking = false;
        b.SetTargeted(false);
        b.StartWander();//start wander from the same point that it used to end.
        // Drops Attack so the survivor wanders in the survivor pool.
        b.PopState();
        b.ResetVirus();
        // Survivors count toward wave completion, like kills.
        virusAttackCount += 1;

        // The loss panel shows only when a survivor arrives with lives already at 0. With livesMax
        // 3, the fourth survivor triggers it; the survivors after it leave the lost wave as saved.
        if (lives > 0)
        {
            lives--;
        }

        else if (!lossPanel.activeSelf)
        {
            lossPanel.SetActive(true);
            print("Out of Lives");
            PlayerSaveHandler.instance.curWave.CompleteWave(PlayerSaveHandler.instance.points, PlayerSaveHandler.instance.pointsSpawned, survivors.Count, 0, false);
            SaveToAmazon(false);
            //send current wave counts with lives = 0.

        }
    }

    /// <summary>Determines whether two turrets are similar and can therefore upgrade.</summary> 
    public void CheckSimilarTurrets()
    {
        // turrets must hold at most four entries to fit here, and SaveToAmazon reads all four
        // slots.
        turretInfo = new GunInfo[4];

        for (int i = 0; i < turrets.Length; i++)
        {
            turrets[i].CheckForSameTurrets();
            turretInfo[i] = new GunInfo();
            turretInfo[i].type = turrets[i].myTarget;//know my target already -> but need to know how many of each (for that go through the theLevelManager)
            turretInfo[i].level = turrets[i].upgradeStage;
        }

        // Argument order is yellow, blue, green, purple, matching InitWave.
        PlayerSaveHandler.instance.curWave.InitWave(ReturnTypeCount(VirusType.Yellow), ReturnTypeCount(VirusType.Blue), ReturnTypeCount(VirusType.Green), ReturnTypeCount(VirusType.Purple), turretInfo);
    }

    public int ReturnTypeCount(VirusType type)
    {
        int count = 0;
        foreach (VirusController i in virusPool)
        {
            if (i.type == type)
            {
                count += 1;
            }
        }
        return count;
    }

    public bool SpawnPoint()
    {
        // The int range gives 1 to 100, so a pointChance of 50 means a 50% drop chance.
        int chance = UnityEngine.Random.Range(1, 101);

        if (chance <= pointChance)
        {
            // The tip appears once per device, remembered in PlayerPrefs.
            if (!PlayerPrefs.HasKey("ShownTip") || PlayerPrefs.GetInt("ShownTip") == 0)
            {
                pointTip.SetActive(true);
                PlayerPrefs.SetInt("ShownTip", 1);
            }

            return true;
        }

        return false;
    }

    public void ResetGame()
    {
        PlayerSaveHandler.instance.ResetGame();
    }

    /// <summary>Save wave count to the amazon server/</summary> 
    void SaveToAmazon(bool survived)
    {
        // When not logged in, both the upload and ResetWaveData are skipped.
        if (UnityBase.GameManager.instance.GetIsLoggedIn())
        {

            GameData data = new GameData();

            data.PlayerID = UnityBase.GameManager.instance.GetPlayerID();

            // Local time with milliseconds, stored as text.
            data.EntryTime = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff"); //difference in dates

            data.Wave = PlayerSaveHandler.instance.wave;
            data.NumberB = (int)PlayerSaveHandler.instance.curWave.numBlue;
            data.NumberG = (int)PlayerSaveHandler.instance.curWave.numGreen;
            data.NumberP = (int)PlayerSaveHandler.instance.curWave.numPurple;
            data.NumberY = (int)PlayerSaveHandler.instance.curWave.numYellow;
            data.GunOne = new string[] { (turretInfo[0].type).ToString(), turretInfo[0].level.ToString() };
            data.GunTwo = new string[] { (turretInfo[1].type).ToString(), turretInfo[1].level.ToString() };
            data.GunThree = new string[] { (turretInfo[2].type).ToString(), turretInfo[2].level.ToString() };
            data.GunFour = new string[] { (turretInfo[3].type).ToString(), turretInfo[3].level.ToString() };
            data.Survived = survived;
            data.LivesLeft = lives;
            data.PointsCollected = PlayerSaveHandler.instance.curWave.pointsCollected;
            data.PointsDropped = PlayerSaveHandler.instance.curWave.pointsDropped;

            // Runs after every curWave field is copied, because it replaces curWave.
            PlayerSaveHandler.instance.ResetWaveData();

            UnityBase.AmazonUtilities.CreateTableData<GameData>(ref data);
        }
    }
}

[Serializable]
/// <summary>Data to be saved about each wave.</summary>
public class WaveInfo
{
    /// <summary>
    /// Stored as float; SaveToAmazon casts them back to int.
    /// </summary>
    public float numYellow;
    public float numBlue;
    public float numGreen;
    public float numPurple;
    public GunInfo[] guns;
    public int pointsCollected;
    public int pointsDropped;
    public int livesLeft;
    public int survivorCount;
    public bool waveComplete;

    public void InitWave(int numY, int numB, int numG, int numP, GunInfo[] allGuns)
    {
        numYellow = numY;
        numBlue = numB;
        numGreen = numG;
        numPurple = numP;
        guns = allGuns;
    }

    public void CompleteWave(int points, int pointDrop, int survivors, int lives, bool complete = true)
    {
        pointsCollected = points;
        pointsDropped = pointDrop;
        survivorCount = survivors;
        livesLeft = lives;
        waveComplete = complete;
    }
}

[Serializable]
/// <summary>The current equipment status.</summary> 
public class GunInfo
{
    public VirusType type;
    public int level;
}

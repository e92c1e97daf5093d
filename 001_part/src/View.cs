using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the class that control the camera movement and the switch from one UI scene to the other
/// </summary>
public class View : MonoBehaviour
{
    /// <summary>
    /// Each Game→Split→Selection cycle moves the camera along +x by moveAmount, then by half of it,
    /// so 1.5 × moveAmount per wave (19.5 at the default 13). Selection→Game does not move the
    /// camera.
    /// </summary>
    [Editable("The length of x movement between the camera views.")] [Range(13.0f, 100.0f)] public float moveAmount = 13.0f;
    [Editable("The speed the camera moves at when moving to the next view")] public float speed = 5.0f;
    [Editable("The speed the camera moves back to it's original position during boss.")] public float finaleSpeed = 10.0f;
    [Editable("The speed that the canvases fades at")] public float canvasSpeed = 1.0f;
    [Editable("How much the camera shakes")] public float shakeIntensity = 1.0f;
    public const int MIN_MOVEMENT = 13;

    /// <summary>
    /// Seconds left before the boss attack wait ends on its own. It counts down only while bossTime
    /// is true.
    /// </summary>
    public float bossWait = 10.0f;

    public GameObject gameViewComponent;
    public GameObject selectionViewComponent;
    public GameObject collector;
    public GameObject finishedPanel;

    private BackgroundSpawner bgSpawner;

    private Transform myT;
    public bool changeView;
    private CameraView previousView;
    private Vector3 myOrigPos;
    private bool bossTime;

    private GameObject selectionCanvas;
    private GameObject gameCanvas;

    private CanvasGroup selectionGroup;
    private CanvasGroup gameGroup;

    public AudioClip bossSparkle;

    public static View instance;

    int virusCount;
    bool virusCleared;

    // Use this for initialization
    void Start()
    {
        // This is assigned in Start, not Awake, so View.instance stays unassigned until this
        // object's Start has run.
        instance = this;
        myT = GetComponent<Transform>();
        // Captured before any move. WaitToAttack brings the camera back here for the finale.
        myOrigPos = myT.position;
        InitObjects();
        bgSpawner = GetComponent<BackgroundSpawner>();
    }

    /// <summary>
    /// Initializes the rest of the objects necessary
    /// </summary>
    private void InitObjects()
    {
        selectionCanvas = selectionViewComponent.GetComponentInChildren<Canvas>().gameObject;
        selectionGroup = selectionCanvas.GetComponent<CanvasGroup>();
        gameCanvas = gameViewComponent.GetComponentInChildren<Canvas>().gameObject;
        // The game canvas starts hidden. SwitchCanvas fades it in when play begins.
        gameCanvas.SetActive(false);
        gameGroup = gameCanvas.GetComponent<CanvasGroup>();
        SwitchOnCurrentView();
    }

    void Update()
    {
        // Each time the flag is set, exactly one view step runs, and the flag is cleared in the
        // same frame.
        if (changeView)
        {
            SwitchToNextView();
            changeView = false;
        }

        if (bossTime)
        {
            bossWait -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Controls the movement between the main game screen and another screen.
    /// Basically what controls each section of the main game.
    /// </summary>
    private void SwitchToNextView()
    {
        //SPAWN BACKGROUND ELEMENTS
        bgSpawner.SpawnBackground();

        // Recorded before the switch changes currentView, so it holds the view being left.
        LevelManager.instance.previousView = LevelManager.instance.currentView;
        //This is the main connector from each view. Whether it be going from Selection to Game.
        switch (LevelManager.instance.currentView)
        {
            case CameraView.Game:
                // Game→Split: the turrets leave first, and the camera starts moving after
                // MoveViews' 0.5 s pause.
                TurretsDisappear();
                StartCoroutine(MoveViews(moveAmount));
                LevelManager.instance.currentView = CameraView.Split;

                break;
            case CameraView.Selection:
                collector.GetComponentInChildren<Collector>().FlyAway();
                NewTurrets();
                LevelManager.instance.currentView = CameraView.Game;
                // The wave number rises when play starts, not when a wave ends.
                PlayerSaveHandler.instance.wave++;
                StartCoroutine(SwitchCanvas(selectionGroup, gameCanvas));
                break;
            case CameraView.Split:
                // Below wave 9 the game returns to selection. At wave 9 the boss sequence runs
                // instead. Above 9 only the view state changes.
                if (PlayerSaveHandler.instance.wave < 9)
                {
                    StartCoroutine(MoveViews(moveAmount / 2));
                    StartCoroutine(SwitchCanvas(gameGroup, selectionCanvas));
                }
                else if (PlayerSaveHandler.instance.wave == 9)
                {
                    // This must reach 10 before BossStart. When the clearing finishes,
                    // SwitchOnCurrentView sees Selection at wave 10 and starts WaitToAttack.
                    PlayerSaveHandler.instance.wave++;
                    StartCoroutine(BossStart());
                }
                // This is set now, while the moves and fades still run. SwitchOnCurrentView,
                // called when they finish, then reads Selection.
                LevelManager.instance.currentView = CameraView.Selection;
                break;
        }



    }

    /// <summary>
    /// Starts everything related to the finale.
    /// The Camera moving and the boss moving in
    /// </summary>
    IEnumerator BossStart()
    {
        VirusDisappear();
        // The boss appears only after every pooled virus is gone. With 20 in the pool that takes
        // about 1.9 s (one now, then 19 at 0.1 s each).
        yield return new WaitUntil(() => { bool a = true; return virusCleared == a; });
        LevelManager.instance.boss.SetActive(true);
    }

    /// <summary>
    /// Clears the viruses on the screen for the final boss attack.
    /// </summary>
    void VirusDisappear()
    {
        // The pool must hold at least one entry, because index 0 is read before the count is
        // checked.
        SimplePool.Despawn(LevelManager.instance.virusPool[virusCount].gameObject, LevelManager.instance.outofSight);
        virusCount++;
        if (virusCount < LevelManager.instance.virusPool.Count)
        {
            Invoke("VirusDisappear", 0.1f);
        }
        else
        {
            SwitchOnCurrentView();
            virusCleared = true;
            // Reset so the next clearing pass starts from index 0.
            virusCount = 0;
        }


    }

    /// <summary>
    /// Removes the turrets when switching between screens
    /// </summary>
    void TurretsDisappear()
    {
        foreach (TurretController tc in LevelManager.instance.turrets)
        {
            tc.TurnOnAnimator();
            tc.TurretDisappear();
        }
    }

    /// <summary>
    /// Creates new turrets when switching between screens
    /// </summary>
    void NewTurrets()
    {
        foreach (TurretController tc in LevelManager.instance.turrets)
        {
            // The turret is reactivated before TurretAppear so its appear animation can run.
            tc.gameObject.SetActive(true);
            tc.TurretAppear();
        }
    }

    /// <summary>
    /// This initiates the boss attack; how the boss moves in and how it gets done.
    /// </summary>
    IEnumerator WaitToAttack()
    {
        yield return new WaitForSeconds(2.0f);
        bossTime = true;
        LevelManager.instance.isAttacking = true;
        yield return new WaitUntil(() =>
        {
            bool b = true;
            // Move is evaluated first, so the camera keeps gliding every frame until the wait
            // ends. Any one of the three conditions ends the wait: the camera is home, bossWait
            // has run out, or the boss has exploded.
            return Move(myOrigPos, finaleSpeed) || bossWait <= 0 || LevelManager.instance.boss.GetComponent<FinalBossController>().explode == b;
        });
        bossTime = false;
        LevelManager.instance.isAttacking = false;
        LevelManager.instance.audioSource.clip = bossSparkle;
        LevelManager.instance.audioSource.Play();
        // The clip gets 2 s to play before the boss is hidden and the finished panel shows.
        yield return new WaitForSeconds(2.0f);
        LevelManager.instance.boss.SetActive(false);
        finishedPanel.SetActive(true);
        PlayerSaveHandler.instance.gamesComplete++;


    }

    /// <summary>
    /// This initialized the UI based on what the current view is
    /// </summary>
    private void SwitchOnCurrentView()
    {
        switch (LevelManager.instance.currentView)
        {
            case CameraView.Game:
                NewTurrets();
                break;
            case CameraView.Selection:
                NewTurrets();
                // Wave 10 is the boss round, so the collector and survivor pool are skipped.
                if (PlayerSaveHandler.instance.wave == 10)
                {
                    StartCoroutine(WaitToAttack());
                }
                else
                {
                    collector.SetActive(true);
                    collector.GetComponentInChildren<Collector>().StartCollecting();
                    GameObject.FindGameObjectWithTag("SurvivorPool").GetComponent<SurvivorPool>().UpdatePosition();
                }
                break;
            case CameraView.Split:
                LevelManager.instance.moveFinished = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This is what controls the camera and it's movement X axis from one position to another.
    /// </summary>
    IEnumerator MoveViews(float moveAm)
    {
        // The target is taken after the pause, from wherever the camera is then.
        yield return new WaitForSeconds(0.5f);
        Vector3 newPos = new Vector3(myT.position.x + moveAm, myT.position.y, myT.position.z);
        yield return new WaitUntil(() => { bool i = true; return Move(newPos, speed) == i; });
        SwitchOnCurrentView();
    }


    /// <summary>
    /// Moves the camera
    /// </summary>
    private bool Move(Vector3 newPos, float speed)
    {
        // MoveTowards never overshoots. At speed 5 and 60 fps the camera moves about 0.083 units a
        // frame, so 13 units take about 2.6 s.
        myT.position = Vector3.MoveTowards(myT.position, newPos, speed * Time.deltaTime);
        float dist = Vector3.Distance(myT.position, newPos);

        // The move counts as done within 0.05 units, so the camera can stop up to that far short
        // when its last step is smaller.
        if (dist < 0.05)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Switches the canvases between screens
    /// </summary>
    private IEnumerator SwitchCanvas(CanvasGroup canvas, GameObject newCanvas)
    {
        // The canvas takes no clicks while it fades. Interactivity is restored before it is
        // hidden, so it works the next time it is shown.
        canvas.interactable = false;
        yield return new WaitUntil(() => { bool a = true; return FadeCanvas(canvas) == a; });
        canvas.interactable = true;
        canvas.gameObject.SetActive(false);
        newCanvas.SetActive(true);
        // Alpha starts at 0 so the new canvas fades in from invisible.
        newCanvas.GetComponent<CanvasGroup>().alpha = 0;
        yield return new WaitUntil(() => FadeCanvas(newCanvas.GetComponent<CanvasGroup>(), 1));
    }



    /// <summary>
    /// Fades the canvases
    /// </summary>
    private bool FadeCanvas(CanvasGroup canvasGroup, int lerpVal = 0)
    {
        // The lerp closes a fixed share of the remaining gap each frame and never lands exactly on
        // the target, hence the thresholds. At canvasSpeed 1 and 60 fps, fading out to 0.01 takes
        // about 4.6 s and fading in to 0.98 about 3.9 s.
        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, lerpVal, Time.deltaTime * canvasSpeed);

        // A lerpVal of 0 means fade out. Any other value is treated as fade in, checked against
        // 0.98.
        if (lerpVal == 0)
        {
            if (canvasGroup.alpha <= .01)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (canvasGroup.alpha > .98f)
            {
                return true;
            }
            return false;
        }
    }
}

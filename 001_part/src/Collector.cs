using UnityEngine;
/// <summary>
/// This class controls the vaccne collector UI that sits on top of the view component
/// It animates it's behaviour in the scene
/// </summary>
public class Collector : MonoBehaviour
{
    private Animator anim;
    private bool idle;

    private VirusSelection[] selections;
    public GameObject hand;

    private Vector3 origScale;
    private Vector3 origPos;
    private float origY;

    /// <summary>
    /// Scale multiplier animation
    /// </summary>
    public float scaleMultiplier;
    /// <summary>
    /// Idle animation time between movement
    /// </summary>
    public float timeBetween;
    /// <summary>
    /// Shield animator
    /// </summary>
    public Animator shieldAnim;
    /// <summary>
    /// Eyes animator
    /// </summary>
    public Animator eyesAnim;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        selections = GetComponentsInChildren<VirusSelection>();
        origScale = transform.localScale;
        // Saved so StartCollecting can put the parent back here after the fly-off.
        origPos = transform.parent.localPosition;
        origY = transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (idle)
        {
            IdleAnimation();
        }
    }

    /// <summary>
    /// Begin collecting virus animation
    /// </summary>
    public void StartCollecting()
    {
        // The animator is null until Start has run, so a call before then does nothing.
        if (anim)
        {
            transform.parent.localPosition = origPos;
            // Only the main animator runs while collecting. Only the shield and eyes animators run
            // while idle.
            shieldAnim.enabled = false;
            eyesAnim.enabled = false;
            anim.enabled = true;
            // Layer -1 lets the Animator use the first layer that holds this state.
            anim.Play("VirusCollector", -1, float.NegativeInfinity);
        }
    }

    /// <summary>
    /// Triggered when collecting is complete and it enables the vaccine idle state
    /// </summary>
    private void FinishedCollecting()
    {
        // This is the reverse of StartCollecting: the shield and eyes animate again, and the main
        // animator stops.
        shieldAnim.enabled = true;
        eyesAnim.enabled = true;
        anim.enabled = false;
        idle = true;
        foreach (VirusSelection vs in selections)
        {
            // Each selection records its return position now, after the collect animation has
            // placed it. MoveBack snaps back here.
            vs.SetOriginalPosition();
        }
        PlayHand();
    }

    /// <summary>
    /// Animates when switching from a selection screen to a game screen to indicate next state.
    /// </summary>
    public void FlyAway()
    {
        // Re-enabled because FinishedCollecting turned it off.
        anim.enabled = true;
        anim.Play("collectorFLYoff", -1, float.NegativeInfinity);
    }

    /// <summary>
    /// Idle animation for the collector vaccine
    /// </summary>
    private void IdleAnimation()
    {
        if (idle)
        {
            Invoke("IdleAnimation", 0.5f);
        }
    }

    /// <summary>
    /// Triggered by animation event when flying off
    /// </summary>
    public void Disable()
    {
        // Deactivating the parent also hides this object. View reactivates the collector before
        // StartCollecting.
        transform.parent.gameObject.SetActive(false);
        transform.localPosition = new Vector3(transform.localPosition.x, origY, transform.localPosition.z);
    }

    /// <summary>
    /// Activates and animates the instruction animation.
    /// </summary>
    private void PlayHand()
    {
        hand.SetActive(true);
        hand.GetComponent<Animator>().Play("HandMovement", -1, float.NegativeInfinity);
    }
}

/*
 * Tilts a turret stage around z toward the parent TurretController's current target. It plays a
 * whirl sound while aiming and a reload sound once the target is lost. Update copies the target
 * every frame, RotateToShoot sets the wanted angle rotateView, and the rotation then eases toward
 * that angle. TurretController.Spawn gives new bullets the same rotateView.
 */
using UnityEngine;
using UnityBase;

public class TurretStage : MonoBehaviour 
{
    AudioSource audioSource;

    Transform myTransform;

    public Transform target;

    Quaternion rotation;

    [Range(-40f, 40f)]
    public float rotateView;

    float resetTimer;

    public AudioClip[] whirls;

    public AudioClip reload;

    bool playReload = true;

    void Start()
    {
        myTransform = transform;
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (GetComponentInParent<TurretController>().currentTarget != null)
        {
            target = GetComponentInParent<TurretController>().currentTarget.transform;
        }
        else
        {
            target = null;
        }

        RotateToShoot();

        // Quaternion.Lerp clamps its factor to 1, so at 60 fps (t ≈ 0.67) each frame covers about
        // two thirds of the remaining angle.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, rotateView), 40f * Time.deltaTime);

    }



    public void RotateToShoot()
    {


        if(target != null)
        {
            playReload = true;
            Vector3 dir = target.transform.position - transform.position;
            // A target below tilts the stage up: dir.y = -3 gives 15 degrees, while dir.y = 10
            // gives -50, which is clamped to -40.
            rotateView = Mathf.Clamp(SwitchSigns(dir.y)*5f, -40f, 40f);

            if (GameManager.instance.GetIsSoundOn())
            {
                if (Time.timeScale != 0 && LevelManager.instance.isAttacking && !audioSource.isPlaying)
                {
                    audioSource.clip = whirls[0];
                    audioSource.Play();
                }
            }
        }
        else
        {
            resetTimer += Time.deltaTime;

            // After more than half a second without a target, the angle goes back to zero.
            if(resetTimer > 0.5f)
            {
                rotateView = 0f;
                resetTimer = 0f;
            }
            

            // playReload lets the reload sound play only once after each lost target.
            if (LevelManager.instance.isAttacking && playReload)
            {
                if (GameManager.instance.GetIsSoundOn())
                {
                    audioSource.clip = reload;
                    audioSource.Play();
                }
                playReload = false;
            }

        }
    }

    

    float SwitchSigns(float num)
    {
        if(num < 0)
        {
            return Mathf.Abs(num);
        }
        else if (num > 0)
        {
            return -num;
        }
        else
        {
            return 0;
        }
    }



}

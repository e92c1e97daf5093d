/*
 * Jitters camTransform around its resting local position while shakeDuration is above zero, then
 * puts it back. MinorShake starts a shake, and Update counts the time down, scaled by
 * decreaseFactor.
 */
using UnityEngine;

public class Shake : MonoBehaviour 
{
    public Transform camTransform;
    public float shakeDuration = 0f;

    public float shakeAmount = 0.2f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if(camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }

        originalPos = camTransform.localPosition;
    }


    void OnEnable()
    {
        // The resting position is read again each time the object is enabled.
        originalPos = camTransform.localPosition;
    }

    /// <summary>
    /// Sets the shake going for duration seconds.
    /// </summary>
    public void MinorShake(float duration)
    {
        shakeDuration = duration;
    }

    // Update is called once per frame
    void Update()
    {


        // With MinorShake(0.05) and decreaseFactor 1, the shake lasts about three frames at 60 fps
        // before the position is restored.
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;

        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }






}

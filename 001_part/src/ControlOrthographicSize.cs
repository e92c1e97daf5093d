using UnityEngine;
using UnityEngine.SceneManagement;
using UnityBase;

[ExecuteInEditMode]
public class ControlOrthographicSize : MonoBehaviour
{
    public float resolution = 1920;
    public float divisor = 200;

    // Start is called before the first frame update
    void Start()
    {
        // This runs once at start, so later screen resizes are not followed.
        float ratio = (((float)Screen.width) / ((float) Screen.height));//the current aspect ratio of the device

        // Example: 1920x1080 gives a ratio of 1.78, and (1920 / 1.78) / 200 = 5.4.
        Camera.main.orthographicSize = (resolution/ratio)/divisor;//set the size of the main camera to take into account the aspect ratio
    }

    // Update is called once per frame
    void Update()
    {

    }
}

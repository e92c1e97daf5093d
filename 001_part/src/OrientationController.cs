using UnityEngine;
using UnityBase;
using UnityEngine.SceneManagement;

public class OrientationController : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // This is reapplied every frame, so orientation follows the scene without a load hook.
        // Scene names must match exactly.
        if(SceneManager.GetActiveScene().name == "Login" || SceneManager.GetActiveScene().name == "Review")//if the active scene is that of the login/feedback
        {
            Screen.orientation = ScreenOrientation.Portrait;//keep the screen in portrait
        }
        else//for all the other scenes
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;//keep them locked at landscape
        }
    }
}

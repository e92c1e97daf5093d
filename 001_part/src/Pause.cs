/*
 * Freezes and resumes gameplay by setting Unity's global time scale to zero or one.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1;
    }
}

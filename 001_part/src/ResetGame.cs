/*
 * Gives a UI hook that forwards to PlayerSaveHandler's ResetGame.
 */
using UnityEngine;
using UnityBase;

public class ResetGame : MonoBehaviour
{
    public void ResetData()
    {
        PlayerSaveHandler.instance.ResetGame();
    }
}

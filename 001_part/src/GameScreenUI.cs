using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the game screen for updating the virus count and the wave number.
/// </summary>
public class GameScreenUI : MonoBehaviour
{
    [Editable("The text that displays the current wave number")]
    public Text waveNumber;
    [Editable("The text that displays how many lives you have left.")]
    public Text lives;

    void Update()
    {
        // Rewritten every frame. Lives update only in the Game view, so the count stays frozen
        // during Split and Selection.
        SetWaveNumber(PlayerSaveHandler.instance.wave.ToString());
        if (LevelManager.instance.currentView == CameraView.Game) { SetLivesText(LevelManager.instance.lives.ToString()); }
    }

    /// <summary>
    /// Sets the number the UI displays.
    /// </summary>
    public void SetLivesText(string num)
    {
        // For 3 lives the text reads "lives: 3".
        lives.text = "lives: " + num;
    }

    /// <summary>
    /// Sets the number the UI displays.
    /// </summary>
    public void SetWaveNumber(string num)
    {
        waveNumber.text = "wave: " + num;
    }
}

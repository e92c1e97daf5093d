using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the UI in the selection screen
/// </summary>
public class SelectionScreenUI : MonoBehaviour
{
    [Editable("The text that displays the current wave number")]
    public Text waveNumber;
    [Editable("The text that displays how many lives you have left.")]
    public Text lives;

    public GameObject hand;
    public Animator upgradeUI;

    /// <summary>
    /// This runs every time the selection canvas is activated, so the wave and lives shown are
    /// refreshed on each visit.
    /// </summary>
    private void OnEnable()
    {
        SetWaveNumber(PlayerSaveHandler.instance.wave.ToString());
        SetLivesText(LevelManager.instance.lives.ToString());
        // Time 0 restarts both animations on every visit.
        hand.GetComponent<Animator>().Play("HandMovement", -1, 0);
        upgradeUI.Play("UpgradeUIAnimation", -1, 0);
    }

    /// <summary>
    /// Sets the number the UI displays.
    /// </summary>
    public void SetLivesText(string num)
    {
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

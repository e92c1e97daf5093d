using UnityEngine;

public class DrawGraph : MonoBehaviour
{
    /// <summary>
    /// Nine slots by default; each slot reads one saved wave, and slots past the saved waves (a
    /// guest saves none) are left as they are.
    /// </summary>
    public WaveRepresentation[] waves = new WaveRepresentation[9];
    public TurretRepresentation[] turrets = new TurretRepresentation[9];

    public Color vtBlue;
    public Color vtGreen;
    public Color vtPurple;
    public Color vtYellow;

    public static DrawGraph instance;
    
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        DrawTurrets();
        DrawWaves();
        // The save is cleared only after both draws have read it; clearing it first would leave
        // nothing to draw.
        PlayerSaveHandler.instance.allWaves.Clear();//empty the save wave file to create the next one
    }

    void DrawTurrets()
    {
        for (int i = 0; i < turrets.Length && i < PlayerSaveHandler.instance.allWaves.Count; i++)//for every turret
        {
            // Turret numbers passed on are 1-based.
            turrets[i].UpdateColours(i + 1);//update the local ui's colours
        }
    }

    void DrawWaves()
    {
        //essentially we want to work out the number of viruses in each wave by dividing the total by 20 and presenting the result as a percentage
        for (int i = 0; i < waves.Length && i < PlayerSaveHandler.instance.allWaves.Count; i++)
        {   
            waves[i].ResizeRepresentation( DetermineWavePercentage(VirusType.Blue, i + 1), DetermineWavePercentage(VirusType.Green, i + 1), DetermineWavePercentage(VirusType.Yellow, i + 1), DetermineWavePercentage(VirusType.Purple, i + 1));

        }
    }

    /// <summary>
    /// wave is 1-based. Each count is out of 20, so 5 blue viruses give 25 percent, and counts
    /// above 20 go past 100.
    /// </summary>
    float DetermineWavePercentage(VirusType type, int wave)
    {
        switch (type)
        {
            case VirusType.Blue:
            return (PlayerSaveHandler.instance.allWaves[wave - 1].numBlue / 20f) * 100f;

            case VirusType.Green:
            return (PlayerSaveHandler.instance.allWaves[wave - 1].numGreen/ 20f) * 100f;

            case VirusType.Purple:
            return (PlayerSaveHandler.instance.allWaves[wave - 1].numPurple / 20f) * 100f;

            case VirusType.Yellow:
            return (PlayerSaveHandler.instance.allWaves[wave - 1].numYellow / 20f) * 100f;

            default:
            Debug.Log("Had to return default");
            return 0;
        }
    }
}

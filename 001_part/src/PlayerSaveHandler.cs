/*
 * Holds the player's progress on a static instance: games completed, current wave, points, the
 * record of the wave being played, and the list of finished wave records. ResetWaveData archives
 * the current record and starts a blank one. Save and Load copy the persistent fields through
 * PlayerSaveInfo as JSON at the path the game manager supplies. Update sets portrait orientation
 * in two named scenes and landscape in every other scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PlayerSaveHandler : MonoBehaviour
{

    /// <summary>
    /// This is a float, so comparisons against it are float comparisons; its quarter, 5, is how
    /// many viruses of each of the four types a full pool holds.
    /// </summary>
    public const float VIRUS_NUMBER = 20;

    public static PlayerSaveHandler instance;

    public int gamesComplete;
    public int wave;
    public int points;
    public int pointsSpawned;

    public WaveInfo curWave= new WaveInfo();
    public List<WaveInfo> allWaves = new List<WaveInfo>(); //A user will not play for more than 10

    void Awake()
    {
        instance = this;
    }

    public void ResetWaveData()
    {
        // Only waves up to 9 are archived; beyond that, curWave is not replaced, so later waves
        // overwrite the same record.
        if (wave <= 9)
        {
            allWaves.Add(curWave);
            curWave = new WaveInfo(); //returns a default wave
        }
    }

    public void Update()
    {
        //portrait screen
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Login" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Review")
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        
    }

    public void Load()
    {
        if (File.Exists(UnityBase.GameManager.instance.GetSavePath()))
        {
            string json = File.ReadAllText(UnityBase.GameManager.instance.GetSavePath()); //get gameData back
            PlayerSaveInfo data = JsonUtility.FromJson<PlayerSaveInfo>(json);

            gamesComplete = data.gamesComplete;
            wave = data.wave;
            points = data.points;
            // The loaded objects replace curWave and allWaves outright; pointsSpawned is not part
            // of the save file and keeps its current value.
            curWave = data.currentWave;
            allWaves = data.allWaves;
        }
    }

    public void Save()
    {
        PlayerSaveInfo data = new PlayerSaveInfo(); //set the current values in the game (true save)
        data.gamesComplete = gamesComplete;
        data.points = points;
        data.wave = wave;
        data.currentWave = curWave;
        data.allWaves = allWaves;

        File.WriteAllText(UnityBase.GameManager.instance.GetSavePath(), JsonUtility.ToJson(data)); //create new gameData
    }

    public void ResetGame()
    {
        wave = 0;
        points = 0;
        pointsSpawned = 0;
        allWaves.Clear();
        curWave = new WaveInfo();
    }

}

[Serializable]
public class PlayerSaveInfo
{
    public int gamesComplete;
    public int wave;
    public int points;
    public WaveInfo currentWave;
    public List<WaveInfo> allWaves;
}

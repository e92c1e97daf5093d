using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

/// <summary>Overrides the table name that is supposed to be in PascalCase.</summary> 
[DynamoDBTable("VR_GameData")]
public class GameData //player score
{
    /// <summary>
    /// With EntryTime as the range key, each saved wave is an item of its own.
    /// </summary>
    [DynamoDBHashKey] //Hash keys define the partition.
    public  string PlayerID { get; set; }

    /// <summary>
    /// Stored as month-first text, so values sort by month before year, not by time.
    /// </summary>
    [DynamoDBRangeKey]
    public string EntryTime { get; set; }

    [DynamoDBProperty]
    public int Wave { get; set; }

    [DynamoDBProperty]
    public int NumberY { get; set; }

    [DynamoDBProperty]
    public int NumberB { get; set; }

    [DynamoDBProperty]
    public int NumberG { get; set; }

    [DynamoDBProperty]
    public int NumberP { get; set; }

    //array of size 2 for the weapon levels
    public string[] GunOne;
    public string[] GunTwo;
    public string[] GunThree;
    public string[] GunFour;

    public bool Survived;

    [DynamoDBProperty]
    public int PointsDropped { get; set; }

    [DynamoDBProperty]
    public int PointsCollected { get; set; }

    public int LivesLeft;

}

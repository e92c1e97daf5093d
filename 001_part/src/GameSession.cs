using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;
/// <summary>
/// Rows in PlayerGameData, written by AmazonController.CreateSessionData.
/// </summary>
[DynamoDBTable("PlayerGameData")]
public class GameSession
{
    /// <summary>
    /// PlayerID with LevelEndTime as the range key, so each session for a player is a row of its own.
    /// </summary>
    [DynamoDBHashKey]
    public string PlayerID
    {
        get; set;
    }
    [DynamoDBRangeKey]
    public string LevelEndTime
    {
        get; set;
    }
    [DynamoDBProperty]
    public int Level
    {
        get; set;
    }
    [DynamoDBProperty]
    public string GameID
    {
        get; set;
    }
    [DynamoDBProperty]
    public string LevelStartTime
    {
        get; set;
    }
    [DynamoDBProperty]
    public string SessionStartTime;
    [DynamoDBProperty]
    public float Duration
    {
        get; set;
    }
}

using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;

/// <summary>
/// Rows in PlayerFeedbackData, holding five free-text answers per entry.
/// </summary>
[DynamoDBTable("PlayerFeedbackData")]
public class PlayerFeedback
{
    /// <summary>
    /// PlayerID is the only key, so a player's entries share one key.
    /// </summary>
    [DynamoDBHashKey]
    public string PlayerID
    {
        get; set;
    }
    [DynamoDBProperty]
    public string EntryTime
    {
        get; set;
    }
    [DynamoDBProperty]
    public string GameID
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Q1Response
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Q2Response
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Q3Response
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Q4Response
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Q5Response
    {
        get; set;
    }
}

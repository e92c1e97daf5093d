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
    /// PlayerID with EntryTime as the range key, so each of a player's entries is a row of its own.
    /// </summary>
    [DynamoDBHashKey]
    public string PlayerID
    {
        get; set;
    }
    [DynamoDBRangeKey]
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

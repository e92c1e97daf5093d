using UnityEngine;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2;
using Amazon;

/// <summary>
/// Rows in PlayerQuizData; the DynamoDB table name must match exactly.
/// </summary>
[DynamoDBTable("PlayerQuizData")]
public class QuizSession
{
    /// <summary>
    /// PlayerID with EntryTime as the range key, so each new save for a player is a row of its own.
    /// </summary>
    [DynamoDBHashKey]
    public string PlayerID
    {
        get; set;
    }
    [DynamoDBProperty]
    public string GameID
    {
        get; set;
    }
    [DynamoDBRangeKey]
    public string EntryTime
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Stage
    {
        get; set;
    }
    [DynamoDBProperty]
    public int QuestionNumber
    {
        get; set;
    }
    /// <summary>
    /// Kept as a string rather than a bool; readers should compare against "True" and "False".
    /// </summary>
    [DynamoDBProperty]
    public string isCorrect
    {
        get; set;
    }
    [DynamoDBProperty]
    public string Answer
    {
        get; set;
    }
    [DynamoDBProperty]
    public string MyAnswer
    {
        get; set;
    }
}

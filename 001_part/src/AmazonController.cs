/*
 * Builds one storage record per call, for a level session, a quiz answer or a feedback entry. Each
 * record is filled from the arguments plus the current clock time and handed by reference to
 * AmazonUtilities.CreateTableData. Session and quiz records are built only while GameManager
 * reports a logged-in player; feedback records are built regardless.
 */
using System;
using UnityEngine;
using UnityBase;
public static class AmazonController
{
    //instead of using builder, might as well check for the login beforehand.
    public static void CreateSessionData(string playerID, string gameID, string levelStart, int level) {
        if (GameManager.instance.GetIsLoggedIn()) {
            GameSession session = new GameSession(); //create new session
            session.PlayerID = playerID;
            session.GameID = gameID;
            // The end time is taken at call time and becomes the record's range key. It also feeds
            // the duration calculation below.
            session.LevelEndTime = DateTime.Now.ToString();
            session.LevelStartTime = levelStart;
            session.Level = level;
            session.SessionStartTime = GameManager.instance.GetSessionStart();
            // Duration is derived from the two stored time strings rather than from DateTime
            // values.
            session.Duration = MathExtensions.ReturnTimeSpanDuration(session.LevelStartTime, session.LevelEndTime);
            AmazonUtilities.CreateTableData(ref session);
        }
    }
    public static void CreateQuizData(string playerID, string gameID, string timeDate, string stage, int qID, bool isCorrect, string answer, string myAnswer){
        if (GameManager.instance.GetIsLoggedIn()) { 
            QuizSession data = new QuizSession();
            data.PlayerID = playerID;
            data.GameID = gameID;
            data.EntryTime = timeDate;
            data.Stage = stage;
            data.QuestionNumber = qID;
            // Stored as the bool's string form, "True" or "False".
            data.isCorrect = isCorrect.ToString();
            data.Answer = answer;
            data.MyAnswer = myAnswer;
            AmazonUtilities.CreateTableData(ref data);
        }
    }

    public static void CreateFeedbackData(string playerID, string GameID, string q1, string q2, string q3, string q4, string q5)
    {
        PlayerFeedback feedback = new PlayerFeedback();
        feedback.PlayerID = playerID;
        feedback.EntryTime = DateTime.Now.ToString();
        feedback.GameID = GameID;
        feedback.Q1Response = q1;
        feedback.Q2Response = q2;
        feedback.Q3Response = q3;
        feedback.Q4Response = q4;
        feedback.Q5Response = q5;
        AmazonUtilities.CreateTableData(ref feedback);
    }
}

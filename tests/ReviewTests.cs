/*
 * Fills the Review form as a guest through typed commands and reads the stored answers back from
 * the feedback table's JSON file in the data folder. It checks the order of the five answers, N/A
 * for untyped text answers, the Next lock and the return to the Menu.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityBase;
using UnityEngine;
using Xunit;

/// <summary>
/// The Review scene: the feedback form and SubmitFeedback (G12).
/// </summary>
public class ReviewTests : AccountTest
{
    /// <summary>The rows of the PlayerFeedbackData table.</summary>
    JsonElement[] FeedbackRows()
    {
        string file = Path.Combine(dataPath, "tables", "PlayerFeedbackData.json");
        // No file means no row was ever written, which is returned as an empty array.
        return File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateArray().ToArray() : new JsonElement[0];
    }

    static string[] Answers(JsonElement row)
    {
        // Answers come back in question order, from the Q1Response to Q5Response properties.
        return new[] { "Q1", "Q2", "Q3", "Q4", "Q5" }.Select(q => row.GetProperty(q + "Response").GetString()).ToArray();
    }

    [Fact]
    public void FeedbackTakesTheFiveAnswersStoresThemAndReturnsToMenu()
    {
        StartLogin();
        Do("click PlayAsGuest");
        Do("click Feedback");

        string locked = Do("type Q2Answer the colours");
        Do("click Q1Somewhat");
        Do("click Q1Next");
        Do("type Q3Answer more levels");
        Do("click Q4Yes");
        Do("click Q4Next");
        Do("click Q5Maybe");
        Do("click Q5Next");
        string menu = Do("click Submit");

        // Typing the second answer does not unlock Q1Next; only choosing a Q1 option does, and the
        // text typed early is still stored.
        Assert.Contains("button Q1Next (off)", locked);
        Assert.Contains("== Menu (landscape) ==", menu);
        Assert.Equal(new[] { "Somewhat", "the colours", "more levels", "Yes", "Maybe" }, Answers(FeedbackRows().Single()));
        Assert.True(GameManager.instance.GetFeedbackSubmitted());
        // After submitting, the menu's Feedback button animation is turned off.
        Assert.False(Example.Find("Feedback").GetComponent<Animator>().enabled);
        AssertNoScriptErrors();
    }

    [Fact]
    public void UntypedTextAnswersAreStoredAsNA()
    {
        StartLogin();
        Do("click PlayAsGuest");
        Do("click Feedback");

        foreach (string command in new[] { "Q1Yes", "Q1Next", "Q4No", "Q4Next", "Q5Yes", "Q5Next", "Submit" })
        {
            Do("click " + command);
        }

        Assert.Equal(new[] { "Yes", "N/A", "N/A", "No", "Yes" }, Answers(FeedbackRows().Single()));
        AssertNoScriptErrors();
    }
}

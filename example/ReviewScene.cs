using UnityBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The "Review" scene as Unity would load it: the feedback form (HandleFeedback) on three pages of
/// questions and a submit page, and a way back to the menu.
/// </summary>
public static class ReviewScene
{
    public static void Build()
    {
        UIUtilities ui = Make.Common();
        HandleFeedback form = Make.Obj("FeedbackForm").AddComponent<HandleFeedback>();
        Transform page1 = Make.Panel("FeedbackPage1", null).transform;
        Transform page2 = Make.Panel("FeedbackPage2", null, false).transform;
        Transform page3 = Make.Panel("FeedbackPage3", null, false).transform;
        Transform submit = Make.Panel("SubmitPage", null, false).transform;

        Question(page1, "Q1", "Did you enjoy the game?", form.SetQ1, "Yes", "Somewhat", "No");
        Make.Text("Q2", page1, "What did you like most?");
        form.Q2Input = Make.Input("Q2Answer", page1);
        form.Q1Next = Next("Q1Next", page1, page2);

        Make.Text("Q3", page2, "What would you change?");
        form.Q3Input = Make.Input("Q3Answer", page2);
        Question(page2, "Q4", "Do you know better now how a vaccine works?", form.SetQ4, "Yes", "Unsure", "No");
        form.Q4Next = Next("Q4Next", page2, page3);

        Question(page3, "Q5", "Would you play again?", form.SetQ5, "Yes", "Maybe", "No");
        form.Q5Next = Next("Q5Next", page3, submit);

        Make.Text("Thanks", submit, "Thank you! Submit your answers.");
        Make.Button("Submit", submit, form.SubmitFeedback);
        Make.Button("SkipFeedback", null, () => ui.LoadScene("Menu"));
    }

    /// <summary>A question's text and a button per answer (named the question, then the answer).</summary>
    static void Question(Transform page, string name, string text, UnityAction<string> answer, params string[] answers)
    {
        Make.Text(name, page, text);
        foreach (string a in answers)
        {
            Make.Button(name + a, page, () => answer(a));
        }
    }

    /// <summary>A next button, locked until its question is answered, that turns the page.</summary>
    static Button Next(string name, Transform page, Transform next)
    {
        Button button = Make.Button(name, page, () =>
        {
            page.gameObject.SetActive(false);
            next.gameObject.SetActive(true);
        });
        button.interactable = false;
        return button;
    }
}

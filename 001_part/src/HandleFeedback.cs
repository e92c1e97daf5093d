/*
 * Collects answers to five feedback questions and uploads them. Q1, Q4 and Q5 are set by public
 * callbacks that also enable their Next button. Q2 and Q3 are copied from input fields when
 * editing ends, and stay "N/A" if never edited. SubmitFeedback marks feedback as sent in
 * GameManager, sends all five answers through AmazonController.CreateFeedbackData, then loads the
 * Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase;

public class HandleFeedback : MonoBehaviour
{
    string Q1Response;
    string Q2Response = "N/A";
    string Q3Response = "N/A";
    string Q4Response;
    string Q5Response;

    public InputField Q2Input;
    public InputField Q3Input;

    public Button Q1Next;
    public Button Q4Next;
    public Button Q5Next;

    // Start is called before the first frame update
    void Start()
    {
       // The lambdas drop the string argument and read the field's text instead.
       Q2Input.onEndEdit.AddListener(a => { SetQ2(); });
       Q3Input.onEndEdit.AddListener(a => { SetQ3(); });
    }

    public void SetQ1(string input)
    {
        Q1Response = input;

        Q1Next.interactable = true;
    }

    void SetQ2()
    {
        Q2Response = Q2Input.text;
    }

    void SetQ3()
    {
        Q3Response = Q3Input.text;
    }

    public void SetQ4(string input)
    {
        Q4Response = input;

        Q4Next.interactable = true;
    }
    
    public void SetQ5(string input)
    {
        Q5Response = input;

        Q5Next.interactable = true;
    }

    public void SubmitFeedback()
    {
        GameManager.instance.SetFeedbackSubmitted(true);//set the feedback as being submitted locally
        AmazonController.CreateFeedbackData("Unknown", "VR", Q1Response, Q2Response, Q3Response, Q4Response, Q5Response);//upload the game's data to the cloud

        GameManager.instance.LoadScene("Menu");//go to menu
    }
}

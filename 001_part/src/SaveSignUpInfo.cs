using UnityEngine;
using UnityEngine.UI;
using System;

public class SaveSignUpInfo : MonoBehaviour
{
    public InputField email;
    public InputField password;
    public InputField confPassword;
    public InputField fName;
    public InputField surname;
    /// <summary>
    /// These three flags start false, so SignUp refuses until each check has run at least once on
    /// an end-edit.
    /// </summary>
    bool passwordApplicable;
    bool emailApplicable;
    bool passMatch;

    public GameObject signup1, signup2, codePanel, back;

    void Start()
    {
        // Validation runs only when editing ends, while any keystroke in these fields clears the
        // shown error. This keeps a stale message from lingering while the user retypes.
        password.onEndEdit.AddListener(delegate {
            CheckPasswordRules();
        });

        password.onValueChanged.AddListener(delegate {
            ErrorHandler.instance.ClearError();
        });

        email.onEndEdit.AddListener(delegate {
            CheckEmail();
        });

        email.onValueChanged.AddListener(delegate {
            ErrorHandler.instance.ClearError();
        });

        confPassword.onEndEdit.AddListener(delegate {
            CheckPasswordMatch();
        });

        confPassword.onValueChanged.AddListener(delegate {
            ErrorHandler.instance.ClearError();
        });

    }//start()

    //Function to enable the confirmation code form on the signup panel
    public void TurnOnCodeForm()
    {
        // Showing only the code panel hides both sign-up pages and the back button.
        codePanel.SetActive(true);
        signup1.SetActive(false);
        signup2.SetActive(false);
        back.SetActive(false);
    }

    //Checks if the password meets the required rules
    void CheckPasswordRules()
    {
        //calls the function which checks the required rules
        passwordApplicable = HandleLogin.instance.CheckPasswordRules(password.text);

        //if password fits the requirements then change feedback to correct
        if (passwordApplicable)
        {
            password.GetComponentInChildren<Feedback>().Correct();
            //if it is not the first time to attempt password signup, the other text fields are already filled in and can recheck these... 
            if (confPassword.text != string.Empty)
            {
                // If the password changes after the confirmation was filled in, passMatch would
                // still hold the old result, so the match is checked again.
                CheckPasswordMatch();
            }
        }
        else
        {
           password.GetComponentInChildren<Feedback>().Incorrect();
        }
    }

    //Checks if the password and confirm password is the same
    void CheckPasswordMatch()
    {
        // Ordinal comparison is exact and case-sensitive, so "Abc1" and "abc1" do not match.
        passMatch = (string.Equals(password.text, confPassword.text, System.StringComparison.Ordinal));

        // When the password breaks the rules, neither branch runs. passMatch is still stored, but
        // the confirmation feedback is left unchanged.
        if (passMatch && passwordApplicable)//if strings match and theyre both correct, edit feedback to correct
        {
            confPassword.GetComponentInChildren<Feedback>().Correct();
        }
        else if (!passMatch && passwordApplicable)//if they dont match, change feedback to incorrect
        {
            ErrorHandler.instance.ErrorMsg("The passwords do not match!");
            confPassword.GetComponentInChildren<Feedback>().Incorrect();
        }
    }

    //Checks that the email is in the correct format
    void CheckEmail()
    {
        //checks the rules for the email
        emailApplicable = HandleLogin.instance.CheckEmail(email.text);

        //if its the correct format, change feedback to correct
        if (emailApplicable) {
            email.GetComponentInChildren<Feedback>().Correct();
        }
        else
        {
            email.GetComponentInChildren<Feedback>().Incorrect();
            ErrorHandler.instance.ErrorMsg("That is not a valid email format");
        }
    }

    //correct formats and not empty, sign user up
    public void SignUp()
    {
        // The flags hold the result of the last end-edit checks, not the current text. The name
        // fields are only checked for being non-empty.
        if(passwordApplicable && emailApplicable && passMatch)
        {
            if (fName.text != string.Empty && surname.text != string.Empty)
            {
                // All four values are set before SignUp is called, so it can read them.
                HandleLogin.instance.SetEmail(email.text);
                HandleLogin.instance.SetPassword(password.text);
                HandleLogin.instance.SetName(fName.text);
                HandleLogin.instance.SetSurname(surname.text);
                HandleLogin.instance.SignUp();
            }
            else
            {
                ErrorHandler.instance.ErrorMsg("Please enter in your name");
            }
        }
        else
        {
            if (!emailApplicable)
            {
                ErrorHandler.instance.ErrorMsg("Email is not in the correct format");
            }
            else if (!passwordApplicable)
            {
                ErrorHandler.instance.ErrorMsg("Password needs at least 1 lower case, 1 upper case and one numeric character");
            }
            else if (!passMatch)
            {
                ErrorHandler.instance.ErrorMsg("The passwords do not match");
            }
            else if (fName.text == string.Empty || surname.text == string.Empty)
            {
                ErrorHandler.instance.ErrorMsg("Please enter in your name");
            }
            else
            {
                ErrorHandler.instance.ErrorMsg("Please fill out all the information correctly");
            }
        }
    }
}

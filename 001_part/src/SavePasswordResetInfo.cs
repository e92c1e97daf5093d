/*
 * Collects a new password, its confirmation and an emailed code, validating each when its edit
 * ends and marking fields through their child Feedback components. Three flags record rule
 * compliance, a match and the code's presence. SendNewPassword passes the code and password to
 * HandleLogin and sends the reset only when all three flags hold; otherwise it shows an error.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class SavePasswordResetInfo : MonoBehaviour
{
    public InputField password;
    public InputField confPassword;
    //End Point Objects
    public InputField code;
    bool passwordApplicable = false;
    bool passMatch = false;
    bool cEntered = false;
    // Start is called before the first frame update
    void Start()
    {
        password.onEndEdit.AddListener(a => { CheckPasswordRules(); });
        password.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        confPassword.onEndEdit.AddListener(a => { CheckPasswordMatch(); });
        confPassword.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        code.onEndEdit.AddListener(a => { CheckCodeEntered(); });
        code.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
    }

    void CheckCodeEntered() {
       if (code.text != string.Empty) {
            cEntered = true;
        }
       else { cEntered = false; }
    }
    void CheckPasswordRules() {
        passwordApplicable = HandleLogin.instance.CheckPasswordRules(password.text);
        if (passwordApplicable) {
            password.GetComponentInChildren<Feedback>().Correct();
            // Re-checks the match when a confirmation already exists, so changing the password
            // after confirming updates passMatch and its mark.
            if (confPassword.text != string.Empty)
            { //so user can change pass and auto correct.
                CheckPasswordMatch();
            }
        }
        else
            password.GetComponentInChildren<Feedback>().Incorrect();
    }
    void CheckPasswordMatch()
    {
        passMatch = string.Equals(password.text, confPassword.text, StringComparison.Ordinal);
        // When the password breaks the rules, neither branch runs, so the confirmation mark and
        // any error are left as they were.
        if (passMatch && passwordApplicable)
            confPassword.GetComponentInChildren<Feedback>().Correct();
        else if (!passMatch && passwordApplicable) {
            ErrorHandler.instance.ErrorMsg("The passwords do not match!");
           confPassword.GetComponentInChildren<Feedback>().Incorrect();
        }
    }
    public void SendNewPassword() {
        // Example: a valid password and matching fields but an empty code leave cEntered false, so
        // the error below shows.
        if (passwordApplicable && passMatch && cEntered)
        {
            HandleLogin.instance.SetSecurityCode(code.text);
            HandleLogin.instance.SetPassword(password.text);
            HandleLogin.instance.ResetPasswordRequest();
        }
        else {
            ErrorHandler.instance.ErrorMsg("Please enter in information correctly.");
        }
    }
}

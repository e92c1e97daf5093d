using UnityBase;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The "Login" scene as Unity would load it: the error line, the no-connection panel, the
/// spinner, and the log-in, sign-up (two pages and the code form) and password reset forms.
/// </summary>
public static class LoginScene
{
    public static void Build()
    {
        UIUtilities ui = Make.Common();
        Sprite tick = new Sprite { name = "tick" };
        Sprite cross = new Sprite { name = "cross" };

        ErrorHandler error = Make.Text("Error", null).gameObject.AddComponent<ErrorHandler>();
        error.errorDisplay = error.GetComponent<Text>();
        GameObject offline = Make.Panel("NoInternet", null, false);
        Make.Text("NoInternetMessage", offline.transform, "No internet connection: connect, then start the game again.");
        Make.Obj("ConnectionCheck").AddComponent<CheckInternetConnection>().displayPanel = offline;
        GameObject spinner = Make.Panel("Spinner", null, false);
        spinner.AddComponent<LoadingAnimation>().rotationSpeed = -6f;

        GameObject login = Make.Panel("LoginPanel", null);
        GameObject signUp = Make.Panel("SignUpPanel", null, false);
        GameObject forgot = Make.Panel("ForgotPanel", null, false);
        GameObject newPassword = Make.Panel("NewPasswordPanel", null, false);

        // Log in, go to another form, or play without an account.
        SaveLoginInfo loginForm = login.AddComponent<SaveLoginInfo>();
        loginForm.email = Make.Input("LoginEmail", login.transform);
        loginForm.password = Make.Input("LoginPassword", login.transform);
        loginForm.submitButton = Make.Button("LogIn", login.transform, Busy(spinner, loginForm.SignIn));
        loginForm.submitButton.interactable = false;
        loginForm.errorMessage = error.errorDisplay;
        Make.Button("SignUpPage", login.transform, Switch(error, login, signUp));
        Make.Button("ForgotPassword", login.transform, Switch(error, login, forgot));
        Make.Button("PlayAsGuest", login.transform, () =>
        {
            // A player who quit while logged in is still marked so; a guest is not logged in.
            GameManager.instance.SetLoggedIn(false);
            ui.LoadScene("Menu");
        });

        // Sign up: the names, then the email and passwords, then the mailed code.
        SaveSignUpInfo signUpForm = signUp.AddComponent<SaveSignUpInfo>();
        GameObject names = signUpForm.signup1 = Make.Panel("SignUpNames", signUp.transform);
        GameObject account = signUpForm.signup2 = Make.Panel("SignUpAccount", signUp.transform, false);
        GameObject code = signUpForm.codePanel = Make.Panel("CodePanel", signUp.transform, false);
        signUpForm.fName = Make.Input("FirstName", names.transform);
        signUpForm.surname = Make.Input("Surname", names.transform);
        Make.Button("SignUpNext", names.transform, Switch(error, names, account));
        signUpForm.email = Field("SignUpEmail", account, tick, cross);
        signUpForm.password = Field("SignUpPassword", account, tick, cross);
        signUpForm.confPassword = Field("ConfirmPassword", account, tick, cross);
        Make.Button("SignUp", account.transform, Busy(spinner, signUpForm.SignUp));
        Make.Button("SignUpPrevious", account.transform, Switch(error, account, names));
        signUpForm.back = Make.Button("SignUpBack", signUp.transform, Switch(error, signUp, login)).gameObject;
        // SaveCodeInfo adds the sending to its two buttons at Start, after the spinner.
        SaveCodeInfo codeForm = code.AddComponent<SaveCodeInfo>();
        codeForm.code = Make.Input("Code", code.transform);
        codeForm.sendCode = Make.Button("SendCode", code.transform, Busy(spinner));
        codeForm.resendCode = Make.Button("ResendCode", code.transform, Busy(spinner));

        // Password reset: the email gets a code, then the new password with that code.
        EmailRequestInfo request = forgot.AddComponent<EmailRequestInfo>();
        request.email = Make.Input("ResetEmail", forgot.transform);
        request.submitButton = Make.Button("SendResetCode", forgot.transform, Busy(spinner));
        request.submitButton.interactable = false;
        request.newPasswordForm = newPassword;
        Make.Button("ForgotBack", forgot.transform, Switch(error, forgot, login));
        SavePasswordResetInfo reset = newPassword.AddComponent<SavePasswordResetInfo>();
        reset.password = Field("NewPassword", newPassword, tick, cross);
        reset.confPassword = Field("ConfirmNewPassword", newPassword, tick, cross);
        reset.code = Make.Input("ResetCode", newPassword.transform);
        Make.Button("ResetPassword", newPassword.transform, Busy(spinner, reset.SendNewPassword));
        Make.Button("NewPasswordBack", newPassword.transform, Switch(error, newPassword, login));
    }

    /// <summary>An input field with a Feedback icon (tick or cross) as its child.</summary>
    static InputField Field(string name, GameObject page, Sprite tick, Sprite cross)
    {
        InputField field = Make.Input(name, page.transform);
        Feedback icon = Make.Obj(name + "Icon", field.transform, typeof(Image)).AddComponent<Feedback>();
        icon.correct = tick;
        icon.incorrect = cross;
        return field;
    }

    /// <summary>Shows the spinner (which starts loading), then runs the action.</summary>
    static UnityAction Busy(GameObject spinner, UnityAction then = null)
    {
        return () =>
        {
            spinner.SetActive(true);
            then?.Invoke();
        };
    }

    /// <summary>Clears the error and moves from one panel to another.</summary>
    static UnityAction Switch(ErrorHandler error, GameObject from, GameObject to)
    {
        return () =>
        {
            error.ClearError();
            from.SetActive(false);
            to.SetActive(true);
        };
    }
}

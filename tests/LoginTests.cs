/*
 * Drives the Login scene through typed commands, each returning the screen as text, against the
 * sign-in service started by the base class. It checks the panels, error lines, field icons,
 * spinner and GameManager login state that result. Accounts come from the base class's helpers: a
 * new email, a signed-up and confirmed player already in the Menu, or a sign-up left unconfirmed.
 * Most tests capture screens and state first and assert them together at the end.
 */
using System.IO;
using UnityBase;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The Login scene: sign up with the code (G1), log in and out (G2), password reset (G3), and
/// the checks, refusals and spinner they rest on.
/// </summary>
public class LoginTests : AccountTest
{
    [Fact]
    public void SignUpShowsTheCodeFormAndTheCodeConfirmsAndLogsIn()
    {
        StartLogin();
        string email = NewEmail();

        string codeForm = SignUp(email);
        string[] icons = { Icon("SignUpEmailIcon"), Icon("SignUpPasswordIcon"), Icon("ConfirmPasswordIcon") };
        // The code is read before ResendCode so the test can show that resending issued a
        // different code, and that the newest code is the one that confirms the account.
        string firstCode = Service.LastCode(email);
        Do("click ResendCode");
        SendCode(Service.LastCode(email));

        // After sign-up the code form is shown with no way back to the sign-up fields.
        Assert.Contains("panel CodePanel", codeForm);
        Assert.DoesNotContain("SignUpBack", codeForm);
        // All three field icons were ticks when the valid sign-up was sent.
        Assert.Equal(new[] { "tick", "tick", "tick" }, icons);
        Assert.NotNull(firstCode);
        Assert.NotEqual(firstCode, Service.LastCode(email));
        Assert.Equal("Menu", SceneName);
        Assert.True(GameManager.instance.GetIsLoggedIn());
        Assert.Equal(email, GameManager.instance.GetPlayerID());
        AssertNoScriptErrors();
    }

    [Fact]
    public void LogInOpensTheMenuAndLogOutSavesAndLogsOut()
    {
        string email = NewPlayer();

        Do("click LogOut");
        // The save file is named by the player's email in the data folder, so finding it right
        // after LogOut shows the progress was written at that point.
        bool savedAtLogOut = File.Exists(Path.Combine(dataPath, email + ".dat"));
        bool loggedInAfterLogOut = GameManager.instance.GetIsLoggedIn();
        string beforePassword = Do("type LoginEmail " + email);
        string afterPassword = Do("type LoginPassword " + Password);
        string menu = Do("click LogIn");

        Assert.True(savedAtLogOut);
        Assert.False(loggedInAfterLogOut);
        // The trailing newline in the second check matters: it matches the LogIn button only when
        // no "(off)" follows, which happens once a password is typed.
        Assert.Contains("button LogIn (off)", beforePassword);
        Assert.Contains("button LogIn\n", afterPassword);
        Assert.Contains("== Menu (landscape) ==", menu);
        Assert.Contains("text PlayerName: You are logged in as: " + email, menu);
        Assert.DoesNotContain("GoToLogin", menu);
        Assert.True(GameManager.instance.GetIsLoggedIn());
        Assert.Equal(email, GameManager.instance.GetPlayerID());
        Assert.NotNull(GameManager.instance.GetSessionStart());
        AssertNoScriptErrors();
    }

    [Fact]
    public void PasswordResetRefusesABadEmailThenSetsTheNewPasswordAndLogsIn()
    {
        string email = NewPlayer();
        Do("click LogOut");
        Do("click ForgotPassword");

        // Removing the "@" makes the email invalid, so the reset is refused on the ForgotPanel
        // before the valid email is tried.
        Do("type ResetEmail " + email.Replace("@", ""));
        string refused = Do("click SendResetCode");
        Do("type ResetEmail " + email);
        string form = Do("click SendResetCode");
        Do("type NewPassword Better34");
        Do("type ConfirmNewPassword Better34");
        Do("type ResetCode " + Service.LastCode(email));
        string confirmIcon = Icon("ConfirmNewPasswordIcon");
        string menu = Do("click ResetPassword");

        Assert.Contains("text Error: Invalid Email Format", refused);
        Assert.Contains("panel ForgotPanel", refused);
        Assert.Contains("panel NewPasswordPanel", form);
        // The confirmation icon ticks because both new-password fields hold the same value.
        Assert.Equal("tick", confirmIcon);
        Assert.Contains("text PlayerName: You are logged in as: " + email, menu);
        AssertNoScriptErrors();
    }

    /// <summary>
    /// Each row breaks one rule and keeps the other fields valid, so the single error line shown
    /// can be matched to that rule.
    /// </summary>
    [Theory]
    [InlineData("Ann", "not-an-email", "Secret12", "Secret12", "Email is not in the correct format")]
    [InlineData("Ann", "ann@example.com", "secret12", "secret12", "Password needs at least 1 lower case, 1 upper case and one numeric character")]
    [InlineData("Ann", "ann@example.com", "Secret12", "Secret21", "The passwords do not match")]
    [InlineData("", "ann@example.com", "Secret12", "Secret12", "Please enter in your name")]
    public void SignUpRefusesWithTheRightMessage(string firstName, string email, string password, string confirm, string message)
    {
        StartLogin();

        string screen = SignUp(email, password, confirm, firstName);

        // The newline after the message requires the error line to end exactly there, not merely
        // to start with it.
        Assert.Contains("text Error: " + message + "\n", screen);
        Assert.Contains("panel SignUpAccount", screen);
        // A refused sign-up must not leave the loading spinner up.
        Assert.False(Named("Spinner").activeSelf);
        AssertNoScriptErrors();
    }

    [Fact]
    public void SignUpFieldsAreCheckedWhenEditingEnds()
    {
        StartLogin();
        Do("click SignUpPage");
        Do("click SignUpNext");

        // Each icon is read right after its field is typed, because later typing changes it;
        // ann@example is expected to get a cross.
        string badEmail = Do("type SignUpEmail ann@example");
        string emailIcon = Icon("SignUpEmailIcon");
        string goodEmail = Do("type SignUpEmail ann@example.com");
        // "secret" has no upper case letter or digit, so the password icon is expected to be a
        // cross.
        Do("type SignUpPassword secret");
        string passwordIcon = Icon("SignUpPasswordIcon");
        Do("type SignUpPassword Secret1");
        // Secret12 typed against Secret1 is a mismatch.
        string mismatch = Do("type ConfirmPassword Secret12");
        string confirmIcon = Icon("ConfirmPasswordIcon");
        // Changing the password checks the confirmation again.
        Do("type SignUpPassword Secret12");

        Assert.Contains("text Error: That is not a valid email format", badEmail);
        Assert.Equal("cross", emailIcon);
        Assert.DoesNotContain("text Error", goodEmail);
        Assert.Equal("tick", Icon("SignUpEmailIcon"));
        Assert.Equal("cross", passwordIcon);
        Assert.Contains("text Error: The passwords do not match!", mismatch);
        Assert.Equal("cross", confirmIcon);
        // Read after the password became Secret12, which now matches the confirmation typed
        // earlier.
        Assert.Equal("tick", Icon("ConfirmPasswordIcon"));
        AssertNoScriptErrors();
    }

    [Fact]
    public void WrongConfirmationCodeIsRefusedByTheServiceAndShown()
    {
        StartLogin();
        SignUp(NewEmail());

        // The wrong code is refused by the service, and the form stays on CodePanel with the
        // player still logged out.
        string screen = SendCode("wrong");

        Assert.Contains("text Error: Invalid verification code provided, please try again.", screen);
        Assert.Contains("panel CodePanel", screen);
        Assert.False(GameManager.instance.GetIsLoggedIn());
        AssertNoScriptErrors();
    }

    /// <summary>
    /// account picks how the email is prepared: "confirmed" is a NewPlayer who then logs out,
    /// "none" is an email never signed up, and "unconfirmed" is signed up without sending the code.
    /// A null typedEmail means the prepared email is typed.
    /// </summary>
    [Theory]
    [InlineData("confirmed", "nobody", Password, "Invalid Email or Password")]
    [InlineData("none", null, Password, "User does not exist.")]
    [InlineData("confirmed", null, "Wrong123", "Incorrect username or password.")]
    [InlineData("unconfirmed", null, Password, "User is not confirmed.")]
    public void LogInRefusalIsShown(string account, string typedEmail, string password, string message)
    {
        string email = account == "confirmed" ? NewPlayer() : NewEmail();
        if (account == "confirmed")
        {
            Do("click LogOut");
        }
        else
        {
            StartLogin();
        }
        if (account == "unconfirmed")
        {
            // Signed up, then the game started again without confirming.
            SignUp(email);
            Host.Start("Login");
        }

        // The first row types a name that is not an email at all; the other rows type the prepared
        // email.
        string screen = LogIn(typedEmail ?? email, password);

        Assert.Contains("text Error: " + message, screen);
        // Every refusal keeps the player on the Login scene and logged out.
        Assert.Equal("Login", SceneName);
        Assert.False(GameManager.instance.GetIsLoggedIn());
        AssertNoScriptErrors();
    }

    /// <summary>
    /// An empty code and a wrong code are refused with different messages, and both leave the
    /// NewPasswordPanel showing.
    /// </summary>
    [Theory]
    [InlineData("Better34", "", "Please enter in information correctly.")]
    [InlineData("Better34", "wrong", "Invalid verification code provided, please try again.")]
    public void NewPasswordFormRefusalIsShown(string password, string code, string message)
    {
        string email = NewPlayer();
        Do("click LogOut");
        Do("click ForgotPassword");
        Do("type ResetEmail " + email);
        Do("click SendResetCode");

        Do("type NewPassword " + password);
        Do("type ConfirmNewPassword " + password);
        Do("type ResetCode " + (code == "right" ? Service.LastCode(email) : code));
        string screen = Do("click ResetPassword");

        Assert.Contains("text Error: " + message, screen);
        Assert.Contains("panel NewPasswordPanel", screen);
        Assert.False(GameManager.instance.GetIsLoggedIn());
        AssertNoScriptErrors();
    }

    /// <summary>
    /// With "nobody", the spinner is expected to be hidden or unrotated after one step. With a new
    /// email, the request is still out after that step and the spinner has rotated by then.
    /// </summary>
    [Theory]
    [InlineData("nobody", false)]
    [InlineData(null, true)]
    public void SpinnerTurnsUntilTheRefusalOrAnswer(string typedEmail, bool turnsWhileOut)
    {
        StartLogin();
        Do("type LoginEmail " + (typedEmail ?? NewEmail()));
        Do("type LoginPassword " + Password);
        GameObject spinner = Named("Spinner");

        // Host.Click is used here so the spinner can be read at the click itself and again after a
        // single step.
        Host.Click(Example.Find("LogIn"));
        bool shownAtClick = spinner.activeSelf;
        Host.Step();
        // Turning means the spinner is still shown and rotated away from zero about z.
        bool turning = spinner.activeSelf && spinner.transform.eulerAngles.z != 0f;
        string screen = Settle();

        Assert.True(shownAtClick);
        Assert.Equal(turnsWhileOut, turning);
        // Once settled, the spinner is hidden and the loading flag is cleared, whichever answer
        // came back.
        Assert.False(spinner.activeSelf);
        Assert.False(HandleLogin.instance.isLoading);
        Assert.Contains("text Error: ", screen);
        AssertNoScriptErrors();
    }

    [Fact]
    public void ProgressIsSavedAtLogOutAndLoadedAtLogInAfterARestart()
    {
        string email = NewPlayer();
        // Progress is set directly on the save handler, and LogOut then writes it.
        PlayerSaveHandler.instance.wave = 4;
        PlayerSaveHandler.instance.points = 9;
        PlayerSaveHandler.instance.gamesComplete = 1;
        Do("click LogOut");

        // Restart gives a fresh engine on the same data folder, so only the file can carry the
        // progress; waveBefore being 0 shows nothing survived in memory.
        Restart();
        StartLogin();
        int waveBefore = PlayerSaveHandler.instance.wave;
        LogIn(email);

        Assert.Equal(0, waveBefore);
        // Logging in again loads wave 4, 9 points and 1 completed game from the file.
        Assert.Equal((4, 9, 1), (PlayerSaveHandler.instance.wave, PlayerSaveHandler.instance.points, PlayerSaveHandler.instance.gamesComplete));
        AssertNoScriptErrors();
    }
}

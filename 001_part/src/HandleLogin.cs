using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityBase;

/// <summary>
/// The sign-in manager that every form calls: it keeps what the player typed and sends the
/// requests to the sign-in service. LoadData spawns it once, and it stays over scene loads.
/// </summary>
public class HandleLogin : MonoBehaviour
{
    public static HandleLogin instance;
    /// <summary>The address of the sign-in service; the scene sets it.</summary>
    public string serverURL;
    /// <summary>True while a request is out; LoadingAnimation spins while it is set.</summary>
    public bool isLoading;

    private string email;
    private string password;
    private string firstName;
    private string surname;
    private string securityCode;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Runs once, since this object is kept over scene loads. Cloud saves need it, a guest's
        // feedback too.
        AmazonUtilities.UnauthenticatedLogin();
    }

    /// <summary>
    /// Checks that the address has the form name@domain.tld.
    /// </summary>
    public bool CheckEmail(string address)
    {
        return Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    /// <summary>
    /// Checks that the password holds at least one lower case letter, one upper case letter and
    /// one digit.
    /// </summary>
    public bool CheckPasswordRules(string pass)
    {
        return Regex.IsMatch(pass, "[a-z]") && Regex.IsMatch(pass, "[A-Z]") && Regex.IsMatch(pass, "[0-9]");
    }

    public void SetEmail(string value)
    {
        email = value;
    }

    public void SetPassword(string value)
    {
        password = value;
    }

    public void SetName(string value)
    {
        firstName = value;
    }

    public void SetSurname(string value)
    {
        surname = value;
    }

    public void SetSecurityCode(string value)
    {
        securityCode = value;
    }

    public void SignUp()
    {
        SignUp form = new SignUp();
        form.email = email;
        form.password = password;
        form.name = firstName + " " + surname;
        StartCoroutine(Post("/signup", form, () => FindObjectOfType<SaveSignUpInfo>().TurnOnCodeForm()));
    }

    /// <summary>
    /// Sends the confirmation code; a confirmed account is logged in.
    /// </summary>
    public void SendCode()
    {
        CodeForm form = new CodeForm();
        form.email = email;
        form.code = securityCode;
        StartCoroutine(Post("/confirm", form, Login));
    }

    public void SendNewCodeRequest()
    {
        EmailRequest form = new EmailRequest();
        form.email = email;
        StartCoroutine(Post("/resend", form, null));
    }

    public void Login()
    {
        Login form = new Login();
        form.email = email;
        form.password = password;
        StartCoroutine(Post("/login", form, () =>
        {
            GameManager.instance.SetLoggedIn(true);
            GameManager.instance.SetPlayerID(email);
            GameManager.instance.SetSessionStart();
            PlayerSaveHandler.instance.Load();
            GameManager.instance.LoadScene("Menu");
        }));
    }

    /// <summary>
    /// Saves a logged-in player's progress, then logs out and goes back to the login screen.
    /// </summary>
    public void Logout()
    {
        // A guest has no save file of its own.
        if (GameManager.instance.GetIsLoggedIn())
        {
            PlayerSaveHandler.instance.Save();
        }
        GameManager.instance.SetLoggedIn(false);
        GameManager.instance.LoadScene("Login");
    }

    public void SendPasswordRequest()
    {
        EmailRequest form = new EmailRequest();
        form.email = email;
        StartCoroutine(Post("/forgot", form, null));
    }

    /// <summary>
    /// Sets the new password with the mailed code, then logs in with it.
    /// </summary>
    public void ResetPasswordRequest()
    {
        PasswordReset form = new PasswordReset();
        form.email = email;
        form.password = password;
        form.code = securityCode;
        StartCoroutine(Post("/reset", form, Login));
    }

    /// <summary>
    /// Posts body as JSON to path on the service; runs onSuccess on a 200 answer, and shows the
    /// refusal's message otherwise. Every answer ends loading.
    /// </summary>
    IEnumerator Post(string path, object body, Action onSuccess)
    {
        UnityWebRequest request = new UnityWebRequest(serverURL + path, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonUtility.ToJson(body)));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        isLoading = false;

        if (request.responseCode == 200)
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        else if (request.responseCode == 0)
        {
            // No answer at all: the service could not be reached.
            ErrorHandler.instance.ErrorMsg(request.error);
        }
        else
        {
            ErrorHandler.instance.ErrorMsg(JsonUtility.FromJson<ErrorMessage>(request.downloadHandler.text).message);
        }

        request.Dispose();
    }
}

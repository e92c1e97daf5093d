using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Base of the tests that start at Login with the sign-in service running: players signed up,
/// confirmed and logged in through the typed commands.
/// </summary>
public abstract class AccountTest : SceneTest
{
    protected const string Password = "Secret12";

    /// <summary>An address the shared service has no account for yet.</summary>
    protected static string NewEmail()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.com";
    }

    protected static string SceneName => SceneManager.GetActiveScene().name;

    /// <summary>Starts the game at Login, the service's address set.</summary>
    protected static void StartLogin()
    {
        _ = Service;
        Host.Start("Login");
    }

    /// <summary>Fills both sign-up pages and clicks SignUp; returns the screen.</summary>
    protected static string SignUp(string email, string password = Password, string confirm = Password, string firstName = "Ann")
    {
        Do("click SignUpPage");
        Do("type FirstName " + firstName);
        Do("type Surname Lee");
        Do("click SignUpNext");
        Do("type SignUpEmail " + email);
        Do("type SignUpPassword " + password);
        Do("type ConfirmPassword " + confirm);
        return Do("click SignUp");
    }

    /// <summary>Types a code on the code form and sends it; returns the screen after the login.</summary>
    protected static string SendCode(string code)
    {
        Do("type Code " + code);
        return Do("click SendCode");
    }

    /// <summary>Starts at Login and signs a new player up, confirmed and logged in (at Menu).</summary>
    protected static string NewPlayer()
    {
        StartLogin();
        string email = NewEmail();
        SignUp(email);
        SendCode(Service.LastCode(email));
        return email;
    }

    protected static string LogIn(string email, string password = Password)
    {
        Do("type LoginEmail " + email);
        Do("type LoginPassword " + password);
        return Do("click LogIn");
    }

    /// <summary>
    /// Lets a request sent outside a typed command be answered; returns the screen.
    /// </summary>
    protected static string Settle()
    {
        Host.WaitForRequests();
        Host.Step(2);
        return Example.Screen();
    }

    /// <summary>Any object of that name, shown or not.</summary>
    protected static GameObject Named(string name)
    {
        return Host.Objects.First(g => g.name == name);
    }

    /// <summary>The sprite's name on a Feedback icon.</summary>
    protected static string Icon(string name)
    {
        return Named(name).GetComponent<Image>().sprite?.name;
    }
}

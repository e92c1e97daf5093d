/*
 * Shows the child login button only when GameManager reports the player is not logged in;
 * LoadLogin switches to the Login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityBase;

public class LoginButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GameManager.instance.GetIsLoggedIn() == false)
        {
            GetComponentInChildren<Button>().gameObject.SetActive(true);
        }
        else
        {
            GetComponentInChildren<Button>().gameObject.SetActive(false);
        }
    }


    public void LoadLogin()
    {
        SceneManager.LoadScene("Login");
    }
}

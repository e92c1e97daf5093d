/*
 * Shows the player ID from GameManager once at Start, and offers a LogOut method that forwards to
 * HandleLogin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase;

[RequireComponent(typeof(Text))]
public class DisplayPlayerName : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
        GetComponent<Text>().text = "You are logged in as: " + GameManager.instance.GetPlayerID();
    }
    
    
    public void LogOut()
    {
        HandleLogin.instance.Logout();
    }
}

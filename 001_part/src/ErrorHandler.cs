/*
 * Exposes the last-awoken instance as a static handle and shows or clears one error text. Showing
 * an error also ends HandleLogin's loading state.
 */
using UnityEngine;
using UnityEngine.UI;
public class ErrorHandler : MonoBehaviour
{
    public static ErrorHandler instance;
    public Text errorDisplay;
    private void Awake()
    {
        instance = this;
    }
    public void ClearError() {
        errorDisplay.text = string.Empty;
    }
    public void ErrorMsg(string error) {
        errorDisplay.text = error; //message to the player.
        HandleLogin.instance.isLoading = false;
    }

}

using UnityEngine;
using UnityEngine.UI;


public class SaveLoginInfo : MonoBehaviour
{
    public InputField email;
    public InputField password;
    public Button submitButton;
    public Text errorMessage;

    bool eValid = false;
    bool pValid = false;

    bool eEntered =  false;
    bool pEntered  = false;
    // Start is called before the first frame update
    void Start()
    {
        // Email and password are checked on end edit, while errors clear on every keystroke.
        email.onEndEdit.AddListener(a => { CheckEmail(); });
        email.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        email.onValueChanged.AddListener(a => { EmailEntered(); });

        //clear the error/invalid component once we come back into focus on the input field;
        password.onValueChanged.AddListener(a => { PasswordEntered(); });
        // Errors clear while typing, and the password check runs only after editing ends.
        password.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        //this setup because we want to clear errors before that happens.
        password.onEndEdit.AddListener(a => { CheckPassword(); });

    }
    private void Update()
    {
        //check if any of these were entered;
        if (eEntered && pEntered)
        {
            submitButton.interactable = true; //don't need the condition bc, check Password will handle that for me.
        }
    }
    void CheckPassword() {
       pValid = HandleLogin.instance.CheckPasswordRules(password.text);
    }
    void CheckEmail() {
        eValid =  HandleLogin.instance.CheckEmail(email.text);
    }
    void EmailEntered() {
        eEntered = true;
    }
    void PasswordEntered() {
        pEntered = true;
    }
    public void SignIn() {
        
        // Both flags come from the last end-edit checks, so they are stale if a field is edited
        // without leaving it.
        if (eValid && pValid)
        {
            HandleLogin.instance.SetEmail(email.text);
            HandleLogin.instance.SetPassword(password.text);
            HandleLogin.instance.Login();
        }
        else {
            // This also sets isLoading to false through ErrorHandler.
            ErrorHandler.instance.ErrorMsg("Invalid Email or Password");
        }
    }
}

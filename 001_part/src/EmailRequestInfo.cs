/*
 * Drives the email step of a password request. Typing clears any shown error and enables the
 * submit button, and ending an edit validates the address through HandleLogin. Submitting either
 * sends the request and swaps to the new-password form, or shows a format error.
 */
using UnityEngine;
using UnityEngine.UI;
public class EmailRequestInfo : MonoBehaviour
{
    public InputField email;
    public Button submitButton;
    public GameObject newPasswordForm;
    bool eValid = false;
    bool eEntered = false;
    // Start is called before the first frame update
    void Start()
    {
        //on end edit.
        email.onEndEdit.AddListener(a => { CheckEmail(); });
        email.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        email.onValueChanged.AddListener(a => { EmailEntered(); });
        submitButton.onClick.AddListener(() => { SendRequest(); });
    }

    void CheckEmail() {
       eValid =  HandleLogin.instance.CheckEmail(email.text);
    }
    void EmailEntered() {
        eEntered = true;
    }
    private void Update()
    {
        // eEntered is never reset here, so the button stays enabled after the first keystroke, and
        // validity is checked on submit.
        if (eEntered) {
            submitButton.interactable = true; //don't need to check if eValid because CheckEmail does it for us.
        }
    }
    void SendRequest() {
        if (eValid) {
            HandleLogin.instance.SetEmail(email.text);
            HandleLogin.instance.SendPasswordRequest();
            newPasswordForm.SetActive(true);
            gameObject.SetActive(false);
        }
        else {
            ErrorHandler.instance.ErrorMsg("Invalid Email Format");
        }
    }
   
}

/*
 * Wires the code screen to HandleLogin. Ending an edit stores the code, typing clears errors, and
 * the two buttons send the stored code or request a new one.
 */
using UnityEngine;
using UnityEngine.UI;
public class SaveCodeInfo : MonoBehaviour
{
    public InputField code;
    public Button sendCode;
    public Button resendCode;
    // Start is called before the first frame update
    void Start()
    {
        code.onEndEdit.AddListener(a => { SaveCode(); });
        code.onValueChanged.AddListener(a => { ErrorHandler.instance.ClearError(); });
        sendCode.onClick.AddListener(SendCode);
        resendCode.onClick.AddListener(SendNewCode);
    }
    void SaveCode() {
        HandleLogin.instance.SetSecurityCode(code.text);
    }
    void SendCode() {
        HandleLogin.instance.SendCode();
    }
    void SendNewCode() {
        HandleLogin.instance.SendNewCodeRequest();
    }

 
}

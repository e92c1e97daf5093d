using UnityEngine;

//Put the different responses here:
class Login{
    public string email;
    public string password;
}

class SignUp {
    public string email;
    public string password;
    /// <summary>
    /// Sent with the request but, per the backend, not stored.
    /// </summary>
    public string name; //for verification only, not going into the DB.
   //hashed by the backend.
    string secret; //not going to be serialized.
    public void SetSecret(string s) {
        secret = s;
    }
}

class EmailRequest {
    public string email;
}

class CodeForm {
    public string email;
    public string code;
}

class PasswordReset {
    public string email;
    public string password;
    public string code;
}

/// <summary>
/// Generic reply body shared by the POST requests.
/// </summary>
class POSTResponse {
    public string response;
    public string result;
}

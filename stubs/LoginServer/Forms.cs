// Stand-in for the game's sign-in web service: the JSON bodies it reads and answers with.
// Public fields with the exact names the game's JsonUtility writes and reads.

namespace LoginServer
{
    /// <summary>Body of /signup.</summary>
    internal sealed class SignUpForm
    {
        public string email;
        public string password;
        public string name;
    }

    /// <summary>Body of /login.</summary>
    internal sealed class LoginForm
    {
        public string email;
        public string password;
    }

    /// <summary>Body of /resend and /forgot.</summary>
    internal sealed class EmailForm
    {
        public string email;
    }

    /// <summary>Body of /confirm.</summary>
    internal sealed class CodeForm
    {
        public string email;
        public string code;
    }

    /// <summary>Body of /reset.</summary>
    internal sealed class ResetForm
    {
        public string email;
        public string password;
        public string code;
    }

    /// <summary>Answer to a request that worked (200).</summary>
    internal sealed class Success
    {
        public string response;
        public string result;
    }

    /// <summary>Answer to a request that was refused (400).</summary>
    internal sealed class Refusal
    {
        public string error;
        public string code;
        public string message;
    }
}

// Stand-in for the game's sign-in web service: accounts in memory, codes "mailed" to the console.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LoginServer
{
    /// <summary>The sign-in service on Kestrel: /signup, /confirm, /resend, /login, /forgot, /reset.</summary>
    public sealed class LoginService : IDisposable
    {
        private const string AccountExists = "An account with this email already exists.";
        private const string AlreadyConfirmed = "User is already confirmed.";
        private const string BadCode = "Invalid verification code provided, please try again.";
        private const string BadPassword = "Incorrect username or password.";
        private const string NoUser = "User does not exist.";
        private const string NotConfirmed = "User is not confirmed.";

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        private readonly WebApplication app;
        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> lastCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool stopped;

        private LoginService(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            app = builder.Build();
            app.MapPost("/signup", (HttpRequest request) => Handle<SignUpForm>(request, SignUp));
            app.MapPost("/confirm", (HttpRequest request) => Handle<CodeForm>(request, Confirm));
            app.MapPost("/resend", (HttpRequest request) => Handle<EmailForm>(request, Resend));
            app.MapPost("/login", (HttpRequest request) => Handle<LoginForm>(request, Login));
            app.MapPost("/forgot", (HttpRequest request) => Handle<EmailForm>(request, Forgot));
            app.MapPost("/reset", (HttpRequest request) => Handle<ResetForm>(request, Reset));
        }

        /// <summary>The address the service listens on, with the port it actually got.</summary>
        public string Url { get; private set; }

        /// <summary>Starts the service on the given URL; port 0 picks a free port.</summary>
        public static LoginService Start(string url)
        {
            return Start(new[] { "--urls", url });
        }

        /// <summary>Starts the service with ASP.NET command-line arguments (e.g. --urls).</summary>
        public static LoginService Start(string[] args)
        {
            var service = new LoginService(args);
            service.app.Start();
            service.Url = service.app.Urls.First();
            return service;
        }

        /// <summary>The last code mailed to the email, or null if none was.</summary>
        public string LastCode(string email)
        {
            lock (gate)
            {
                return lastCodes.TryGetValue(Normalize(email), out string code) ? code : null;
            }
        }

        /// <summary>Blocks until the service is shut down (Ctrl+C or Stop).</summary>
        public void WaitForShutdown()
        {
            app.WaitForShutdown();
        }

        /// <summary>Stops the service.</summary>
        public void Stop()
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                stopped = true;
            }
            app.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>Stops the service and frees its resources.</summary>
        public void Dispose()
        {
            Stop();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        private IResult SignUp(SignUpForm form)
        {
            string email = Normalize(form.email);
            if (email.Length == 0 || string.IsNullOrEmpty(form.password))
            {
                return Refuse("InvalidParameter", "Email and password are required.");
            }
            if (accounts.ContainsKey(email))
            {
                return Refuse("AccountExists", AccountExists);
            }
            var account = new Account { Password = form.password, ConfirmCode = Mail(email) };
            accounts[email] = account;
            return Accept($"A confirmation code was sent to {email}.", email);
        }

        private IResult Confirm(CodeForm form)
        {
            string email = Normalize(form.email);
            if (!accounts.TryGetValue(email, out Account account))
            {
                return Refuse("UserNotFound", NoUser);
            }
            if (account.Confirmed)
            {
                return Refuse("AlreadyConfirmed", AlreadyConfirmed);
            }
            if (!Fits(account.ConfirmCode, form.code))
            {
                return Refuse("CodeMismatch", BadCode);
            }
            account.Confirmed = true;
            account.ConfirmCode = null;
            return Accept("Your account is confirmed.", email);
        }

        private IResult Resend(EmailForm form)
        {
            string email = Normalize(form.email);
            if (!accounts.TryGetValue(email, out Account account))
            {
                return Refuse("UserNotFound", NoUser);
            }
            if (account.Confirmed)
            {
                return Refuse("AlreadyConfirmed", AlreadyConfirmed);
            }
            account.ConfirmCode = Mail(email);
            return Accept($"A new confirmation code was sent to {email}.", email);
        }

        private IResult Login(LoginForm form)
        {
            string email = Normalize(form.email);
            if (!accounts.TryGetValue(email, out Account account))
            {
                return Refuse("UserNotFound", NoUser);
            }
            if (form.password != account.Password)
            {
                return Refuse("NotAuthorized", BadPassword);
            }
            if (!account.Confirmed)
            {
                return Refuse("UserNotConfirmed", NotConfirmed);
            }
            return Accept("You are logged in.", email);
        }

        private IResult Forgot(EmailForm form)
        {
            string email = Normalize(form.email);
            if (!accounts.TryGetValue(email, out Account account))
            {
                return Refuse("UserNotFound", NoUser);
            }
            if (!account.Confirmed)
            {
                return Refuse("UserNotConfirmed", NotConfirmed);
            }
            account.ResetCode = Mail(email);
            return Accept($"A password reset code was sent to {email}.", email);
        }

        private IResult Reset(ResetForm form)
        {
            string email = Normalize(form.email);
            if (!accounts.TryGetValue(email, out Account account))
            {
                return Refuse("UserNotFound", NoUser);
            }
            if (string.IsNullOrEmpty(form.password))
            {
                return Refuse("InvalidParameter", "A new password is required.");
            }
            if (!Fits(account.ResetCode, form.code))
            {
                return Refuse("CodeMismatch", BadCode);
            }
            account.Password = form.password;
            account.ResetCode = null;
            return Accept("Your password was changed.", email);
        }

        /// <summary>Reads the body as T and runs the action on it under the lock.</summary>
        private async Task<IResult> Handle<T>(HttpRequest request, Func<T, IResult> action) where T : class
        {
            T form;
            try
            {
                form = await JsonSerializer.DeserializeAsync<T>(request.Body, Json);
            }
            catch (JsonException)
            {
                form = null;
            }
            if (form == null)
            {
                return Refuse("InvalidParameter", "The request body is not a valid JSON object.");
            }
            lock (gate)
            {
                return action(form);
            }
        }

        /// <summary>Makes a six-digit code, "mails" it by printing it, and returns it.</summary>
        private string Mail(string email)
        {
            string code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            lastCodes[email] = code;
            Console.WriteLine($"code for {email}: {code}");
            return code;
        }

        private static bool Fits(string expected, string given)
        {
            return expected != null && given != null && expected == given.Trim();
        }

        private static string Normalize(string email)
        {
            return (email ?? string.Empty).Trim();
        }

        private static IResult Accept(string response, string result)
        {
            return Results.Json(new Success { response = response, result = result }, Json);
        }

        private static IResult Refuse(string code, string message)
        {
            return Results.Json(new Refusal { error = "Bad Request", code = code, message = message }, Json, statusCode: 400);
        }

        /// <summary>One account: password, whether confirmed, and the codes waiting for use.</summary>
        private sealed class Account
        {
            public string Password;
            public bool Confirmed;
            public string ConfirmCode;
            public string ResetCode;
        }
    }
}

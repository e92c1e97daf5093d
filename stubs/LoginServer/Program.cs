// Stand-in for the game's sign-in web service: runs LoginService on the command line's --urls
// until Ctrl+C.

using System;
using LoginServer;

using LoginService service = LoginService.Start(args);
Console.WriteLine($"Login service listening on {service.Url}");
service.WaitForShutdown();

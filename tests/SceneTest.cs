using System;
using System.IO;
using LoginServer;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Base of every test: a fresh engine stand-in, fresh data folders and the example's scenes.
/// </summary>
public abstract class SceneTest : IDisposable
{
    static LoginService service;
    protected readonly string dataPath;

    protected SceneTest()
    {
        dataPath = Directory.CreateTempSubdirectory("virus-test-").FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("DYNAMODB_TABLES_PATH", Path.Combine(dataPath, "tables"));
        Restart();
    }

    /// <summary>A new run of the game on the same data folder: a fresh engine and the scenes.</summary>
    protected static void Restart()
    {
        Host.Reset();
        Example.Register();
    }

    /// <summary>
    /// The sign-in service's stand-in, started once on a free loopback port and named by
    /// LOGIN_SERVER_URL for the scenes built after this call.
    /// </summary>
    protected static LoginService Service
    {
        get
        {
            if (service == null)
            {
                service = LoginService.Start("http://127.0.0.1:0");
            }
            Environment.SetEnvironmentVariable("LOGIN_SERVER_URL", service.Url);
            return service;
        }
    }

    /// <summary>Starts a scene of the test's own, built by build.</summary>
    protected static void Scene(Action build)
    {
        Host.RegisterScene("Test", build);
        Host.Start("Test");
    }

    /// <summary>Runs a typed command in the example and returns the screen.</summary>
    protected static string Do(string command)
    {
        return Example.Execute(command);
    }

    protected static void AssertNoScriptErrors()
    {
        Assert.Empty(Host.Exceptions);
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(dataPath, true);
    }
}

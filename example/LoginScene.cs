/// <summary>
/// The "Login" scene as Unity would load it: the objects its scripts look up or bind.
/// </summary>
public static class LoginScene
{
    public static void Build()
    {
        Make.Common();
    }
}

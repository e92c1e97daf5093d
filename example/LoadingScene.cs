/// <summary>
/// The "Loading" scene as Unity would load it: the objects its scripts look up or bind.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        Make.Common();
    }
}

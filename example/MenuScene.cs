/// <summary>
/// The "Menu" scene as Unity would load it: the objects its scripts look up or bind.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Make.Common();
    }
}

/// <summary>
/// The "Game" scene as Unity would load it: the objects its scripts look up or bind.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Make.Common();
    }
}

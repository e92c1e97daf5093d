/// <summary>
/// The "Review" scene as Unity would load it: the objects its scripts look up or bind.
/// </summary>
public static class ReviewScene
{
    public static void Build()
    {
        Make.Common();
    }
}

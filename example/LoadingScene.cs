/// <summary>
/// The "Loading" scene as Unity would load it: the "Now Loading" dots and a tip.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        Make.Common();
        Make.Text("NowLoading", null, "Now Loading.").gameObject.AddComponent<NowLoadingAnim>();
        Make.Text("Tip", null).gameObject.AddComponent<TipController>().tips = new[]
        {
            "Tip: a turret only sees viruses of its own colour.",
            "Tip: tap the proteins that fall to pay for upgrades.",
            "Tip: viruses that get through multiply into the next wave.",
            "Tip: after a few rounds the viruses come with shields."
        };
    }
}

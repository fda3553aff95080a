/// <summary>
/// The team chosen last in the shop.
/// </summary>
public static class GlobalConfiguration
{
	public static int teamGroupIndex;
	public static int teamIndex;
}

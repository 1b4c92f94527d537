/// <summary>
/// Static fields outlive a scene load, so these carry values from one scene to the next.
/// </summary>
public static class SceneControl
{
	public static string toLoad;
	public static bool fromLevel;
	public static bool fromLevelEnd;
	public static int lastCampaign;
}

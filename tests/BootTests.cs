/*
 * Checks where booting leads: the Boot scene loads TitleAndroid after one step and opens its
 * TitleUI on the next, while a ChoosePlatform with tryDownloadOBB set loads OBBDownloader instead.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootSceneGoesOnToTheTitleScreenAndOpensIt()
	{
		EngineHost.LoadScene(Scenes.Boot);
		EngineHost.Step();
		Assert.Equal("TitleAndroid", Application.loadedLevelName);
		EngineHost.Step();
		Assert.True(ScreenText.FindObject("TitleUI").GetComponent<TitleUI>().m_isOpen);
	}

	[Fact]
	public void BootSceneGoesToTheDownloaderWhenItsFlagAsks()
	{
		// A scene built in code holds just the flagged ChoosePlatform.
		EngineHost.RegisterScene("BootWithObb", () => new GameObject("ChoosePlatform").AddComponent<ChoosePlatform>().tryDownloadOBB = true);
		EngineHost.LoadScene("BootWithObb");
		EngineHost.Step();
		Assert.Equal("OBBDownloader", Application.loadedLevelName);
	}
}

// The scene builders: Unity builds a scene from its scene file; none exists here, so each builder creates the
// GameObjects and components that the scripts of that scene find or are wired to, as the scene file would have.
using UnityEngine;

public static class Scenes
{
	public const string Boot = "Boot";

	public static void Register()
	{
		EngineHost.RegisterScene(Boot, BuildBoot);
		EngineHost.RegisterScene("TitleAndroid", TitleScene.Build);
		EngineHost.RegisterScene("Title", TitleScene.Build);
		EngineHost.RegisterScene("Loader", BuildLoader);
		MapScene.Register();
	}

	// The first scene: ChoosePlatform goes on to the title screen (or the OBB downloader when its flag asks).
	static void BuildBoot()
	{
		new GameObject("ChoosePlatform").AddComponent<ChoosePlatform>();
	}

	// Between scenes: LevelLoader goes on to SceneControl.toLoad ("Title" is the title scene).
	static void BuildLoader()
	{
		new GameObject("LevelLoader").AddComponent<LevelLoader>();
	}
}

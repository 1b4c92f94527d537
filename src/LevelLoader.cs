/*
 * Frees unused assets and forces a garbage collection, then loads SceneControl.toLoad, with Title
 * replaced by TitleAndroid.
 */
using UnityEngine;
using System;

public class LevelLoader : MonoBehaviour {

	string scene = String.Empty;

	// Use this for initialization
	void Start () {

		Resources.UnloadUnusedAssets ();
		GC.Collect();

		string toLoad;

		if (SceneControl.toLoad == "Title") {
			toLoad = "TitleAndroid";
		} else {
			toLoad = SceneControl.toLoad;
		}
		Application.LoadLevel(toLoad);
	}
}

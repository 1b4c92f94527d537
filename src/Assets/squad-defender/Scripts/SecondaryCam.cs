/*
 * Copies the main camera's orthographic size every LateUpdate, so both cameras zoom together. The
 * main camera is found once by tag in Start.
 */
using UnityEngine;

public class SecondaryCam : MonoBehaviour {

	private Camera MainCam;
	
	// Use this for initialization
	void Start ()
	{
		MainCam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		if(MainCam == null){
			Debug.LogError("MISSING MAIN CAMERA");	
		}	
		if(MainCam.camera == null){
			Debug.LogError("MISSING MAIN CAMERA COMPONENT");	
		}
	}
	
	void LateUpdate()
	{
		if(MainCam != null && MainCam.camera != null)
		{
			camera.orthographicSize = MainCam.orthographicSize;
		}
	}
	
	
}

/*
 * Each frame, turns this object toward the main camera in one of four ways and, when ScaleToCamera
 * is nonzero, rescales it from its starting size by camera distance.
 */
using System;
using UnityEngine;

public class Billboard : MonoBehaviour {

	public enum FaceType {Sprite, Horizontal, AlignToCamera, AlignToCameraNegative}

	public FaceType Type;

	public float MinScale = 1.0f;
	public float MaxScale = 2.0f;
	
	public float ScaleToCamera = 0.0f;		//indicates that it should scale with the distance to camera
	
	Vector3 mOriginalScale;
	
	void Awake(){
		// Kept so each frame scales from the starting size instead of compounding earlier scaling.
		mOriginalScale = transform.localScale;
	}
	
	void Update () {
		if (Camera.main == null) return;
		
		switch (Type){
		case FaceType.Horizontal:
			Vector3 slookat = Camera.main.transform.position - transform.position;
			// Zeroing the height keeps the turn about the vertical axis only, so the object stays
			// upright.
			slookat.y = 0.0f;
			slookat.Normalize();
			transform.LookAt(transform.position + slookat);
			break;
		case FaceType.AlignToCamera:
			transform.rotation = Quaternion.LookRotation(-Camera.main.transform.forward, Camera.main.transform.up);
			break;
		case FaceType.AlignToCameraNegative:
			transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, Camera.main.transform.up);
			break;
		default:
			transform.LookAt(Camera.main.transform.position);
			break;
		}	
		
		if (ScaleToCamera != 0.0f){
			float sdist = Vector3.Distance(transform.position,Camera.main.transform.position);
			float scale = sdist * ScaleToCamera;
			// With ScaleToCamera 0.1, 15 units away gives 1.5; 5 units gives 0.5, clamped up to
			// MinScale 1.
			scale = Mathf.Clamp(scale,MinScale,MaxScale);
			transform.localScale = mOriginalScale * scale;
		}
	}
		
}

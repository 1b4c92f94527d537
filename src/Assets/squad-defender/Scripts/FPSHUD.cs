/*
 * Draws a box at boundingBox with a frames-per-second label. The label counts OnGUI calls and sums
 * deltaTime, and is refreshed once more than updateInterval seconds have gone by.
 */
using UnityEngine;

public class FPSHUD : MonoBehaviour
{
	public float updateInterval = 0.5f;
	[System.Serializable]
	public class BoundBox
	{
		public float x;
		public float y;
		public float width;
		public float height;
	}
	public BoundBox boundingBox;
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float dTime;
	private string format;
  
	void Awake()
	{
		accum = 0.0f;
		frames = 0;
		useGUILayout = false;
		format = "FPS: 30.00";
	}
	
	void Start()
	{
		timeleft = updateInterval;
	}
	
    void OnGUI()
	{
		++frames;
		dTime += Time.deltaTime;
		if (dTime > updateInterval)
		{
			// Example: 26 calls over 0.52 s with a 0.5 s interval shows 50.00, and the 0.02 s
			// overshoot carries into the next interval.
			float fps = frames / dTime;
			frames = 0;
			dTime -= updateInterval;
			format = System.String.Format("FPS: {0:F2}", fps);
		}

		GUI.BeginGroup(new Rect(boundingBox.x, boundingBox.y, boundingBox.width, boundingBox.height));
		GUI.Box(new Rect(0, 0, boundingBox.width, boundingBox.height), string.Empty);
		GUI.Label(new Rect(10, 10, boundingBox.width, 20), format);
		GUI.EndGroup();
    } 
}

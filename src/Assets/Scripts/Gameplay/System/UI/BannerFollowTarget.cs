/*
 * Positions a banner over a followed world object each frame. It maps the object's viewport
 * position into UI space, then offsets and scales the banner from the game camera's orthographic
 * size so it tracks zoom.
 */
using UnityEngine;

public class BannerFollowTarget : UIFollowTarget
{	
	protected override void OnUpdate (bool isVisible)
	{
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		Vector3 sc = new Vector3(1f, 1f, 1f);
		if (isVisible)
		{
			transform.position = uiCamera.ViewportToWorldPoint(pos);
			
			pos = mTrans.localPosition;
			
			Troop troop;
			// Offsets grow as the camera zooms in: an orthographic size of 4 gives a pixelSize of
			// 120.
			float pixelSize = (480f / gameCamera.orthographicSize);
			
			troop = target.transform.GetComponent<Troop>();
			
			if (troop == null)
			{
				pos.x = Mathf.FloorToInt(pos.x) - gameCamera.orthographicSize - ((pixelSize * 1.1f)) + (pixelSize/2);
				pos.y = Mathf.FloorToInt(pos.y) + 23;
			}
			else if (troop.IsCavalry == true)
      		{
				  pos.x = Mathf.FloorToInt(pos.x) - gameCamera.orthographicSize - ((pixelSize * 0.8f)) + (pixelSize/2);
				  pos.y = Mathf.FloorToInt(pos.y) + 23;
			}
      		else
      		{
				pos.x = Mathf.FloorToInt(pos.x) - gameCamera.orthographicSize - ((pixelSize * 0.8f)) + (pixelSize/2);
				pos.y = Mathf.FloorToInt(pos.y) + 23;
			}
			pos.z = -1f;
			mTrans.localPosition = pos;
			
			// Scale falls as the camera zooms out and is capped at 340. A size of 4 gives
			// 1800/4*1.2 = 540, which is clamped to 340.
			sc.x = (1800 / gameCamera.orthographicSize) * 1.2f;
			sc.y = (1800 / gameCamera.orthographicSize) * 1.2f;
			if(sc.x >= 340f)
			{
				sc.x = 340f;
			}
			if(sc.y >= 340f)
			{
				sc.y = 340f;
			}
			sc.z = 1f;
			
			mTrans.localScale = sc;
			
						
		}
	}
}

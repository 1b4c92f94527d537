using UnityEngine;

public class BannerFollowTarget : UIFollowTarget
{	
	protected override void OnUpdate (bool isVisible)
	{
		Vector3 eh = gameCamera.WorldToViewportPoint(target.position);
		Vector3 sc = new Vector3(1f, 1f, 1f);
		if (isVisible)
		{
			transform.position = uiCamera.ViewportToWorldPoint(eh);
			
			eh = mTrans.localPosition;
			
			Troop troop;
			float pixelSize = (480f / gameCamera.orthographicSize);
			
			troop = target.transform.GetComponent<Troop>();
			
			if (!(troop==null?false:true))
			{
				eh.x = Mathf.FloorToInt(eh.x) - (float)gameCamera.orthographicSize - ((pixelSize * 1.1f)) + (pixelSize/2);
				eh.y = Mathf.FloorToInt(eh.y) + 23;
			}
			else if (troop.IsCavalry == true)
      		{
				  eh.x = Mathf.FloorToInt(eh.x) - (float)gameCamera.orthographicSize - ((pixelSize * 0.8f)) + (pixelSize/2);
				  eh.y = Mathf.FloorToInt(eh.y) + 23;
			}
      		else
      		{
				eh.x = Mathf.FloorToInt(eh.x) - (float)gameCamera.orthographicSize - ((pixelSize * 0.8f)) + (pixelSize/2);
				eh.y = Mathf.FloorToInt(eh.y) + 23;
			}
			eh.z = -1f;
			mTrans.localPosition = eh;
			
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

/*
 * Keeps a health bar over a unit. Each frame it maps the unit into UI space, lifts and scales the
 * bar from the camera's orthographic size, hides the bar's children at full health, and pulses the
 * panel alpha while the unit stands on a building's node. Buildings are gathered once in Start, so
 * isOnBuilding only sees buildings that existed then.
 */
using UnityEngine;

public class HPFollowTarget : UIFollowTarget
{	
	private bool isGlow;
	private Building[] buildings;
	protected override void OnUpdate (bool isVisible)
	{
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		Vector3 sc = new Vector3(1f, 1f, 1f);
		if (isVisible)
		{
			transform.position = uiCamera.ViewportToWorldPoint(pos);
			
			pos = mTrans.localPosition;
			pos.x = Mathf.FloorToInt(pos.x);
			
			Troop troop;
			Unit unit;
			float pixelSize = (480f / gameCamera.orthographicSize);
			
			troop = target.transform.GetComponent<Troop>();
			unit = target.transform.GetComponent<Unit>();
			
			// The lift is the square root of pixelSize times a height factor; cavalry use 80
			// instead of 45.
			if (troop == null)
      		{
				pos.y = Mathf.FloorToInt(pos.y) + Mathf.Sqrt(pixelSize * 45f);
			}
      		else if (troop.IsCavalry == true)
      		{
				pos.y = Mathf.FloorToInt(pos.y) + Mathf.Sqrt(pixelSize * 80f);
			}
      		else
      		{
				pos.y = Mathf.FloorToInt(pos.y) + Mathf.Sqrt(pixelSize * 45f);
			}	
			pos.z = 0f;
			if (troop == null)
      		{
				pos.z = 10f;
			}
			
			mTrans.localPosition = pos;
			
			//resize start
			sc.x = 0.45f;
			// With size 4, 360/4 = 90 and its root is about 9.49, so 6.5/9.49 gives about 0.685,
			// inside the 0.68 to 0.9 clamp.
			sc.y = 6.5f / Mathf.Sqrt(360f / gameCamera.orthographicSize);
			if(sc.y >= 0.9f)
			{
				sc.y = 0.9f;
			}
			else if(sc.y <= 0.68f)
			{
				sc.y = 0.68f;
			}
			sc.z = 1f;
			
			mTrans.localScale = sc;
			
			if(unit.Health == unit.MaxHealth)
			{
				foreach (Transform child in transform)
				{
					child.gameObject.SetActive(false);
				}
			}
			else
			{
				foreach (Transform child in transform)
				{
					child.gameObject.SetActive(true);
				}
			}
			//resize end
			//alpha start
			if(isOnBuilding(unit))
			{
				// isGlow flips at the bounds, so alpha steps 0.05 per frame, falling from 1 down
				// to 0.5 and rising back.
				if(GetComponent<UIPanel>().alpha <= 0.5f)
				{
					isGlow = false;
				}
				else if(GetComponent<UIPanel>().alpha >= 1.0f)
				{
					isGlow = true;
				}
				if(isGlow)
				{
					GetComponent<UIPanel>().alpha -= 0.05f;
				}
				else
				{
					GetComponent<UIPanel>().alpha += 0.05f;
				}
			}
			else
			{
				GetComponent<UIPanel>().alpha = 1f;
			}
			//alpha end
		}
	}
	private void Start()
	{
		buildings = FindObjectsOfType(typeof(Building)) as Building[];
	}
	private bool isOnBuilding(Unit p_unit)
	{
		foreach(Building building in buildings)
		{
			if(p_unit.node == building.node)
			{
				return true;
			}
		}
		return false;
	}
}

// Stand-in for Map & Nav's TMNController (customised): the base of the game controller; it knows the map and keeps
// the selected unit's object. Game overrides Start, OnClick and OnClearNaviUnitSelection.
using UnityEngine;

public abstract class TMNController : MonoBehaviour
{
	public MapNav map;
	protected GameObject mSelectedGameObject;

	public virtual void Start()
	{
		if(map == null)
		{
			map = MapNav.Instance;
		}
	}

	public abstract void OnClick();

	protected virtual void OnNaviUnitClick(GameObject unitGo)
	{
		if(mSelectedGameObject != null && mSelectedGameObject != unitGo)
		{
			OnClearNaviUnitSelection(unitGo);
		}
		mSelectedGameObject = unitGo;
	}

	protected abstract void OnClearNaviUnitSelection(GameObject clickedAnotherUnit);
}

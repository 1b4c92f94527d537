// Stand-in for Map & Nav's NaviUnit (customised): a unit standing on a TileNode (child of the tile's transform, listed
// in its units), of a team and a tile level; it walks along the path that MapNav finds and tells its listener when it
// arrives.
using UnityEngine;

public class NaviUnit : MonoBehaviour
{
	public delegate void UnitEventDelegate(NaviUnit unit, int eventCode);

	public TileNode.TileType tileLevel;
	public int Team;
	public float moveSpeed = 5f;	// world units per second while walking
	public UnitEventDelegate onUnitEvent;

	public TileNode node { get; set; }

	private TileNode[] mPath;
	private int mPathIndex;

	public static NaviUnit Spawn(GameObject unitFab, TileNode node)
	{
		GameObject go = Instantiate(unitFab, getPositionOnTile(node), unitFab.transform.rotation) as GameObject;
		NaviUnit unit = go.GetComponent<NaviUnit>();
		unit.LinkWith(node);
		return unit;
	}

	public static Vector3 getPositionOnTile(TileNode node)
	{
		return node.transform.position;
	}

	public virtual void Init(UnitEventDelegate callback)
	{
		onUnitEvent = callback;
	}

	public void LinkWith(TileNode targetNode)
	{
		if(node != null)
		{
			node.units.Remove(this);
		}
		node = targetNode;
		node.units.Add(this);
		transform.parent = node.transform;
	}

	// Moves to targetNode along the path from fromNode. moves: the moves the unit may spend (-1: no limit), less the
	// cost of the path on return. False (and no move) if there is no path or too few moves. The unit is linked with
	// targetNode at once and walks there over the next frames.
	public bool MoveTo(MapNav map, TileNode fromNode, TileNode targetNode, ref int moves, bool ignoreMoveCost)
	{
		TileNode[] path = map.GetPath(fromNode, targetNode, tileLevel, Team, !ignoreMoveCost);
		if(path == null || path.Length == 0)
		{
			return false;
		}
		if(moves >= 0)
		{
			float cost = 0f;
			foreach(TileNode step in path)
			{
				cost += ignoreMoveCost ? 1f : TileDataTable.getMoveCostFor(step.Terrain);
			}
			if(cost > moves)
			{
				return false;
			}
			moves -= Mathf.CeilToInt(cost);
		}

		LinkWith(targetNode);
		mPath = path;
		mPathIndex = 0;
		OnMoveStarted();
		return true;
	}

	protected void Update()
	{
		if(mPath == null)
		{
			return;
		}

		Vector3 target = getPositionOnTile(mPath[mPathIndex]);
		Vector3 toTarget = target - transform.position;
		float step = moveSpeed * Time.deltaTime;
		if(toTarget.magnitude > step)
		{
			transform.position = transform.position + toTarget.normalized * step;
			return;
		}

		transform.position = target;
		mPathIndex++;
		if(mPathIndex >= mPath.Length)
		{
			mPath = null;
			OnMovementComplete();
		}
	}

	// Called when the unit sets off (Troop plays its walk).
	public virtual void OnMoveStarted()
	{
	}

	protected virtual void OnMovementComplete()
	{
		if(onUnitEvent != null)
		{
			onUnitEvent(this, (int)UnitEventCode.MoveComplete);
		}
	}
}

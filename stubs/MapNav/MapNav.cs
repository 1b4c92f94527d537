// Stand-in for Map & Nav's MapNav (customised for the hex map): holds the TileNodes, links each one to its neighbours
// (the nodes within its GetNeighborsHelperRadius) and finds paths. As with a scene file, `nodes` (placed, with their
// masks, terrain and helper radius) must be set before MapNav awakes; it numbers them (idx) in that order.
using UnityEngine;
using System.Collections.Generic;

public class MapNav : MonoBehaviour
{
	public static MapNav Instance { get; private set; }
	public TileNode[] nodes;

	void Awake()
	{
		Instance = this;

		Vector3[] positions = new Vector3[nodes.Length];
		for(int i = 0; i < nodes.Length; i++)
		{
			nodes[i].idx = i;
			nodes[i].parent = this;
			positions[i] = nodes[i].transform.position;
		}
		for(int i = 0; i < nodes.Length; i++)
		{
			List<TileNode> links = new List<TileNode>();
			for(int j = 0; j < nodes.Length; j++)
			{
				if(j != i && Vector3.Distance(positions[i], positions[j]) <= nodes[i].GetNeighborsHelperRadius)
				{
					links.Add(nodes[j]);
				}
			}
			nodes[i].nodeLinks = links.ToArray();
		}
	}

	public TileNode this[int idx] { get { return nodes[idx]; } }

	public TileNode GetTileAtPos(Vector3 pos)
	{
		return GetTileAtPos(pos, float.MaxValue);
	}

	// The nearest node no farther than maxDistance, or null.
	public TileNode GetTileAtPos(Vector3 pos, float maxDistance)
	{
		TileNode found = null;
		float best = maxDistance;
		foreach(TileNode node in nodes)
		{
			float dist = Vector3.Distance(pos, node.transform.position);
			if(dist <= best)
			{
				found = node;
				best = dist;
			}
		}
		return found;
	}

	// The cheapest path from fromNode to toNode (without fromNode, with toNode), or null if there is none.
	// A step is allowed, as in TileNode.GetPathable, onto a node of the layer that is not impassable and holds no unit
	// of another team (but toNode may: the AI heads for enemy tiles); it costs the terrain's move cost or 1.
	public TileNode[] GetPath(TileNode fromNode, TileNode toNode, TileNode.TileType validNodesLayer, int team, bool useActualMoveCost)
	{
		if(fromNode == null || toNode == null)
		{
			return null;
		}

		TileNode.SearchIndex++;
		List<TileNode> open = new List<TileNode>();
		fromNode.SetPathParent(null, 0, 0);
		fromNode.SearchVal = TileNode.SearchIndex;
		open.Add(fromNode);

		while(open.Count > 0)
		{
			TileNode current = open[0];
			foreach(TileNode node in open)
			{
				if(node.PathF < current.PathF)
				{
					current = node;
				}
			}
			open.Remove(current);

			if(current == toNode)
			{
				List<TileNode> path = new List<TileNode>();
				for(TileNode node = toNode; node != fromNode; node = node.PathParent)
				{
					path.Insert(0, node);
				}
				return path.ToArray();
			}

			foreach(TileNode next in current.nodeLinks)
			{
				if(!IsPassable(next, toNode, validNodesLayer, team))
				{
					continue;
				}
				int g = current.PathG + (useActualMoveCost ? Mathf.CeilToInt(TileDataTable.getMoveCostFor(next.Terrain)) : 1);
				if(next.SearchVal == TileNode.SearchIndex && g >= next.PathG)
				{
					continue;
				}
				next.SearchVal = TileNode.SearchIndex;
				next.SetPathParent(current, g, 0);
				if(!open.Contains(next))
				{
					open.Add(next);
				}
			}
		}
		return null;
	}

	private bool IsPassable(TileNode node, TileNode toNode, TileNode.TileType validNodesLayer, int team)
	{
		if((node.tileTypeMask & validNodesLayer) != validNodesLayer || node.IsImpassible)
		{
			return false;
		}
		if(node == toNode)
		{
			return true;
		}
		foreach(NaviUnit unit in node.units)
		{
			if(unit.Team != team)
			{
				return false;
			}
		}
		return true;
	}
}

/*
 * A hex map tile: it holds its terrain, resource, type flags and the units standing on it, draws
 * editor gizmos, switches its renderer for highlighting, and runs several range searches over
 * nodeLinks. GetPathable and GetUnitsInRange run a best-first flood: a Dictionary is rebuilt in
 * descending order of range left after each insert, and the first key it yields is expanded next.
 * GetNodesInRange instead scans for the largest value. GetUnitsInRange chains a movement flood
 * into an attack flood, seeded from border tiles that BorderListChecker picks. SetPathParent only
 * stores scores for a pathfinder that runs elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileNode : MonoBehaviour 
{
	/// <summary>
	/// Each value is a separate bit, so one tile can allow several layers; the searches need every
	/// bit of the requested layer to be set on a tile.
	/// </summary>
	[System.FlagsAttribute]
	public enum TileType
	{
		LandUnit=(1<<0),
		AirUnit=(1<<1),
		WaterUnit=(1<<2),
		Building=(1<<3),
		Resource=(1<<4),
		Impassible=(1<<5),
		Border=(1<<6)
	};

	/// <summary>
	/// Normal shares the value of Plains, so the two can't be told apart by a switch.
	/// </summary>
	public enum TerrainType
	{
		Plains,
		Woods,
		Mountains,
		River,
		Roads,
		Bridge,
		None,
		Border,
		Normal = Plains
	};

	public MapNav parent;

	public int idx;

	/// <summary>
	/// Static and shared by all tiles; each of the three flood searches adds one to it when it
	/// starts.
	/// </summary>
	public static int SearchIndex=0;
	public int SearchVal { get; set; }

	/// <summary>
	/// Neighbour links are read by every search, and null entries are skipped; in GetUnitsInRange a
	/// null link also marks the tile being expanded as a border.
	/// </summary>
	public TileNode [] nodeLinks { get; set; }
	/// <summary>
	/// Created empty in Awake; GetUnitInLevel returns the first entry whose tileLevel matches.
	/// </summary>
	public List<NaviUnit> units { get; set; }

	public bool IsImpassible { get { return ((tileTypeMask&TileType.Impassible) == TileType.Impassible); } }
	public TileType tileTypeMask;

	public float GetNeighborsHelperRadius;

	public TerrainType Terrain;
	public ResourceType Resource;

	public GameObject TerrainIcon;
	public GameObject ResourceIcon;

	public bool IsVisible { get; set; }

	//Parent node
	private TileNode pathParent;
	/// <summary>
	/// Cost so far; pathF holds g plus h. Both are written only by SetPathParent.
	/// </summary>
	private int pathG;
	private int pathF;


	/// <summary>
	/// Icons are stacked so they don't overlap: the impassible icon at the tile, the terrain icon
	/// one unit up and the resource icon five units up. Plains and None draw no terrain icon.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(IsImpassible)
			Gizmos.DrawIcon(transform.position, "impassible.png");
		

		switch(Terrain)
		{
			case TerrainType.Roads:
			Gizmos.DrawIcon(transform.position+Vector3.up, "roads-icon.png");
			break;

			case TerrainType.Bridge:
			Gizmos.DrawIcon(transform.position+Vector3.up, "bridge-icon.png");
			break;
			
			case TerrainType.Mountains:
			Gizmos.DrawIcon(transform.position+Vector3.up, "mountain-icon.png");
			break;
			
			case TerrainType.Woods:
			Gizmos.DrawIcon(transform.position+Vector3.up, "woods-icon.png");
			break;
			
			case TerrainType.River:
			Gizmos.DrawIcon(transform.position+Vector3.up, "river-icon.png");
			break;
			
			case TerrainType.Border:
			Gizmos.DrawIcon(transform.position+Vector3.up, "border-icon.png");
			break;
			
			default:
			break;
		}
		switch(Resource)
		{
			
			case ResourceType.Food:
			Gizmos.DrawIcon(transform.position+Vector3.up*5, "food-icon.png");
			break;
			
			case ResourceType.Gold:
			Gizmos.DrawIcon(transform.position+Vector3.up*5, "gold-icon.png");
			break;
			
			case ResourceType.Wood:
			Gizmos.DrawIcon(transform.position+Vector3.up*5, "wood-icon.png");
			break;
			
			default:
			break;
		}

	}

	/// <summary>
	/// Draws six spokes from pos to the corners of a hex with radius 0.5 on the XZ plane: (0, ±0.5)
	/// and (±0.433, ±0.25), since 0.433 is cos30 times 0.5.
	/// </summary>
	void DrawHex(Vector3 pos)
	{
		float rx = 0.5f;
		float rz = 0.25f;
		float cos30 = Mathf.Sqrt(3)/2;
		float drx = cos30*0.5f;

		//Hard code
		Gizmos.DrawLine(pos, pos+new Vector3(0,0,rx));
		Gizmos.DrawLine(pos, pos+new Vector3(0,0,-rx));
		Gizmos.DrawLine(pos, pos+new Vector3(drx,0,rz));
		Gizmos.DrawLine(pos, pos+new Vector3(drx,0,-rz));
		Gizmos.DrawLine(pos, pos+new Vector3(-drx,0,rz));
		Gizmos.DrawLine(pos, pos+new Vector3(-drx,0,-rz));

	}

	/// <summary>
	/// Every child overwrites Resource, so the name of the last child decides. A child matching
	/// none of the words resets it to None, and a tile with no children keeps its serialized value.
	/// </summary>
	void Awake()
	{
		units = new List<NaviUnit>();

		foreach(Transform resource in transform)
		{
			if(resource.name.Contains("Food"))
			{
				Resource = ResourceType.Food;
			}
			
			else if(resource.name.Contains("Gold"))
			{
				Resource = ResourceType.Gold;
			}
			
			else if(resource.name.Contains("Wood"))
			{
				Resource = ResourceType.Wood;
			}

			else
			{
				Resource = ResourceType.None;
			}


		}

	}

	/// <summary>
	/// Returns early when there is no legacy animation component. On leave it stops the animation
	/// and restores alpha 1 on the main colour and 0.33 on _TintColor.
	/// </summary>
	public void OnHover(bool mouseOver)
	{

		if(!animation)	return;

		if(mouseOver)
		{
			animation.Play();
		}
		else
		{
			//Start the animation from "beginning"
			animation.Stop();

			//Reset the color
			Color c = renderer.material.color;
			c.a = 1.0f;
			renderer.material.color = c;
			c.a = 0.33f;
			renderer.material.SetColor("_TintColor", c);
		}
	}

	/// <summary>
	/// Hiding turns the renderer off but leaves the collider and the other state alone.
	/// </summary>
	public void Show(bool doShow)
	{
		IsVisible = doShow;
		this.renderer.enabled = doShow;
	}

	public void SetColor(Color color)
	{
		this.renderer.material.color = color;
		
		// The tint gets half the alpha, so a colour with alpha 1 gives a tint of 0.5.
		color.a *= 0.5f;
		this.renderer.material.SetColor("_TintColor", color);

	}

	public void Show()
	{
		Show(true);
	}

	public void Hide()
	{
		Show(false);
	}

	public void EnableCollider(bool enable)
	{
		collider.enabled = enable;
	}

	/// <summary>
	/// Passing 0 as the layer turns off the tile-type and layer-unit filters. When show is true,
	/// tiles holding an enemy are still skipped in the first loop. With show false, every tile in
	/// the radius is hidden and recoloured.
	/// </summary>
	public void ShowNeighbours(int radius, bool show, int team, Color color)
	{
		//Keep note of which nodes we've touched
		List<TileNode> closeList = new List<TileNode>();

		//Make a recursive function
		_ShowNeighboursRecursive(radius, show, 0, closeList, team, color);
	}

	/// <summary>
	/// Always shows tiles, filtered by the given layer.
	/// </summary>
	public void ShowNeighbours(int radius, TileType validNodesLayer, int team, Color color)
	{
		//Keep note of which nodes we've touched
		List<TileNode> closeList = new List<TileNode>();

		//Make a recursive function
		_ShowNeighboursRecursive(radius, true, validNodesLayer, closeList, team, color);
	}


	/// <summary>
	/// Floods outward from this tile and returns it plus every reachable tile. Each step costs 1,
	/// or the terrain cost when useActualMoveCost is set. Tiles with an enemy troop or enemy
	/// building block the flood. Tiles with a friendly troop are crossed but not returned. Example,
	/// moveRange 2 at unit cost: one step leaves 1, two steps leave 0, and a third step (0-1&lt;0)
	/// is rejected.
	/// </summary>
	public List<TileNode> GetPathable(float moveRange, TileNode.TileType validNodesLayer, int team, bool useActualMoveCost = false)
	{
		List<TileNode> pathableNode= new List<TileNode>();
		Dictionary<TileNode,float> queue = new Dictionary<TileNode, float>();
		List<KeyValuePair<TileNode,float>> compList = new List<KeyValuePair<TileNode,float>>();
		Dictionary<TileNode,float> range = new Dictionary<TileNode, float>();

		
		// Descending order keeps the tile with the most range left at the front of the rebuilt
		// queue.
		System.Comparison<KeyValuePair<TileNode,float>> myComparison = delegate (KeyValuePair<TileNode,float> first, KeyValuePair<TileNode,float> second)
		{
			//descending sort = first value bigger than second value = -1
			float firstValue = first.Value;
			float secondValue = second.Value;
			 
			if(firstValue>secondValue)
			{
				return -1;
			}
			else
			{
				if(firstValue==secondValue)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
			
		};
			
			SearchIndex++;
			
			pathableNode.Add(this);
			queue.Add(this,moveRange);
			range.Add(this, moveRange);
			while(queue.Count>0)
			{
				TileNode first = null; //This is like this for compiler
				// Takes the first key the dictionary yields, which after the last rebuild is the
				// tile with the most range left.
				foreach(TileNode hex in queue.Keys)
				{
					first = hex;
					break;
				}
				
				queue.Remove(first);
				float rangeLeft = range[first];
				foreach(TileNode neighbour in first.nodeLinks)
				{
					if(!neighbour )
					{
						continue;
					}
					
					float moveCost;
						bool isPathable = ((neighbour.tileTypeMask & validNodesLayer) == validNodesLayer);
					if(!isPathable)
					{
						continue;
					}
					
					// The range map doubles as the visited set: the first range recorded for a
					// tile is kept, even if another route would leave more.
					if(range.ContainsKey(neighbour))
					{
						continue;
					}
					
					if(useActualMoveCost)
					{
						moveCost = TileDataTable.getMoveCostFor(neighbour.Terrain);
					}
					else
					{
						moveCost = 1.0f;
					}
					
					// Exactly 0 left is allowed, so the tile is still reachable but can't be
					// expanded further.
					if((rangeLeft-moveCost)<0.0f)
					{
						continue;
					}
					else
					{			
						if(!range.ContainsKey(neighbour))
						{
							// Recorded before the occupant checks, so a tile blocked by an enemy
							// is also marked visited and no other route tries it.
							range.Add(neighbour, rangeLeft-moveCost);
						}
					}

					Troop troop = neighbour.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
					Building building = neighbour.GetUnitInLevel(TileNode.TileType.Building) as Building;
					bool addPathNode = true;
					if(troop)
					{
						if(troop.Team != team)
						{
							continue;
						}
						else
						{
							// A friendly troop tile can't be a destination but is still expanded,
							// so movement can pass through it.
							addPathNode = false;
						}
					}
					if(building)
					{
						if(building.Team != team)
						{
							continue;
						}
						
					}

					if(!pathableNode.Contains(neighbour))
					{
						if(addPathNode)
							pathableNode.Add(neighbour);
						queue.Add(neighbour, rangeLeft-moveCost);
						// Rebuilds the queue in sorted order on each insert by copying, sorting
						// and re-adding every entry.
						compList.Clear();
						foreach(KeyValuePair<TileNode,float> comp in queue)
						{
							compList.Add(comp);
						}
						compList.Sort(myComparison);
						queue.Clear();
						foreach(KeyValuePair<TileNode,float> comp in compList)
						{
							queue.Add(comp.Key, comp.Value);
						}
						
					}
				}
			}
		return pathableNode;
	}


	//Outer, up to max distance
	public List<TileNode> GetNodesInRange(float radius, TileNode.TileType validNodesLayer, int team, 
	                                                            bool includeFriends=true, 
	                                                            bool includeEnemies=true,
	                                                            bool includeOthers=true)
	{
		// Same flood as GetPathable, but always at cost 1 per step. Tiles that fail the layer or
		// hold anyone are still expanded and only dropped from the result. The start tile is
		// always returned.
		List<TileNode> pathableNode= new List<TileNode>();
		Dictionary<TileNode,float> queue = new Dictionary<TileNode, float>();
		Dictionary<TileNode,float> range = new Dictionary<TileNode, float>();


		SearchIndex++;
		
		pathableNode.Add(this);
		queue.Add(this,radius);
		range.Add(this, radius);

		while(queue.Count>0)
		{
			TileNode first = null; //This is like this for compiler
			foreach(KeyValuePair<TileNode,float> entry in queue)
			{
				// Linear scan for the entry with the most range left, instead of keeping the queue
				// sorted.
				if(first == null || entry.Value > queue[first])
				{
					first = entry.Key;
				}
			}
			
			queue.Remove(first);
			float rangeLeft = range[first];
			foreach(TileNode neighbour in first.nodeLinks)
			{
				bool includeThisNode = true;
				if(!neighbour)
				{
					continue;
				}
				
				// Failing the layer only excludes the tile from the result; the tile is still
				// queued below.
				bool isPathable = ((neighbour.tileTypeMask & validNodesLayer) == validNodesLayer); 
				if(!isPathable)
				{
					includeThisNode = false;
				}

				if(range.ContainsKey(neighbour))
				{
					continue;
				}

				float moveCost = 1.0f;

				if((rangeLeft-moveCost)<0.0f)
				{
					continue;
				}
				if(!range.ContainsKey(neighbour))
				{
					range.Add(neighbour, rangeLeft-moveCost);
				}
				
				Troop troop = neighbour.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
				Building building = neighbour.GetUnitInLevel(TileNode.TileType.Building) as Building;
				if(troop)
				{
					if(troop.Team != team)
					{
						if(!includeEnemies)
						{
							includeThisNode = false;
						}
					}
					else
					{
						if(!includeFriends)
						{
							includeThisNode = false;
						}
					}
				}
				if(building)
				{
					if(building.Team != team)
					{
						if(!includeEnemies)
						{
							includeThisNode = false;
						}
					}
					else
					{
						if(!includeFriends)
						{
							includeThisNode = false;
						}
					}

				}
				
				if(!pathableNode.Contains(neighbour))
				{
					// With includeOthers false only tiles holding a troop or building are kept.
					if(includeThisNode && (includeOthers || troop || building))
					{
						pathableNode.Add(neighbour);
					}
					
					queue.Add(neighbour, rangeLeft-moveCost);
				}
			}
		}

		return pathableNode;
	} 


	///Long range helper function that searches manny nodes for the enemy
	public List<TileNode> GetUnitsInRange(float moveRange, float atkRange, TileNode.TileType validNodesLayer, int team, 
	                                      bool useActualMoveCost, bool includeFriends, bool includeEnemies, bool includeEverything=false)
	{
		
		// Phase one is a movement flood like GetPathable that also records in linkedPath the tile
		// each tile was reached from. Wherever expansion stops (null link, wrong layer, out of
		// range, enemy occupant), BorderListChecker records a launch tile. Phase two floods
		// atkRange steps from those launch tiles. Both phases collect occupied tiles in
		// pathableEnemies. When includeEverything is set, the two lists are appended, so a
		// friendly building tile can appear twice.
		List<TileNode> pathableEnemies = new List<TileNode>();
		List<TileNode> pathable = new List<TileNode>();
		List<TileNode> borderUnits = new List<TileNode>();
		

		Dictionary<TileNode,float> queue = new Dictionary<TileNode, float>();
		List<KeyValuePair<TileNode,float>> compList = new List<KeyValuePair<TileNode,float>>();
		Dictionary<TileNode,float> range = new Dictionary<TileNode, float>();
		Dictionary<TileNode, TileNode> linkedPath = new Dictionary<TileNode, TileNode>();

		
		System.Comparison<KeyValuePair<TileNode,float>> myComparison = delegate (KeyValuePair<TileNode,float> first, KeyValuePair<TileNode,float> second)
		{
			//descending sort = first value bigger than second value = -1
			float firstValue = first.Value;
			float secondValue = second.Value;
			
			if(firstValue>secondValue)
			{
				return -1;
			}
			else
			{
				if(firstValue==secondValue)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
			
		};
		
		SearchIndex++;
		
		pathable.Add(this);
		queue.Add(this,moveRange);
		range.Add(this, moveRange);

		// The start tile has no predecessor; BorderListChecker never looks it up because it takes
		// the firstNode==this branch.
		linkedPath.Add(this, null);

		while(queue.Count>0)
		{
			TileNode first = null; //This is like this for compiler
			foreach(TileNode hex in queue.Keys)
			{
				first = hex;
				break;
			}
			
			queue.Remove(first);

			float rangeLeft = range[first];
			foreach(TileNode neighbour in first.nodeLinks)
			{
				if(!neighbour)
				{
					BorderListChecker(first, ref borderUnits, ref linkedPath, team);
					continue; //has no units ... so you cant path here (unless to attack, in which case we want to do another search on these nodes to show attackables)
				}
				
				float moveCost;
				
				bool isPathable = ((neighbour.tileTypeMask & validNodesLayer) == validNodesLayer);
				if(!isPathable)
				{
					BorderListChecker(first, ref borderUnits, ref linkedPath, team);
					continue;
				}
				
				if(range.ContainsKey(neighbour))
				{
					continue;
				}
				
				if(useActualMoveCost)
				{
					moveCost = TileDataTable.getMoveCostFor(neighbour.Terrain);
				}
				else
				{
					moveCost = 1.0f;
				}
				
				if((rangeLeft-moveCost)<0.0f)
				{
					BorderListChecker(first, ref borderUnits, ref linkedPath, team);
					continue;
				}
				else
				{			
					if(!range.ContainsKey(neighbour))
					{
						range.Add(neighbour, rangeLeft-moveCost);
					}
				}
				
				// The occupant is taken from the search origin, not from first. If the origin
				// troop IsMachine, troops on other tiles are neither collected nor blocking.
				Troop firstTroop = GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
				Troop yeyTroop = neighbour.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
				Building yeyBuilding = neighbour.GetUnitInLevel(TileNode.TileType.Building) as Building;
				bool addPathNode = true;
				if(yeyTroop && (!firstTroop || !firstTroop.IsMachine))
				{
					if(yeyTroop.Team != team)
					{
						if(includeEnemies && !pathableEnemies.Contains(neighbour))
						{
							pathableEnemies.Add(neighbour);
						}
						// An enemy stops movement, and the tile being expanded becomes a launch
						// point for the attack flood.
						BorderListChecker(first, ref borderUnits, ref linkedPath, team);
						continue;						
					}
					else
					{
						if(includeFriends && !pathableEnemies.Contains(neighbour))
						{
							pathableEnemies.Add(neighbour);
						}
						// A friend is crossed but not returned as a move destination.
						addPathNode = false;
					}
				}
				if(yeyBuilding)
				{
					if(yeyBuilding.Team != team)
					{
						if(includeEnemies && !pathableEnemies.Contains(neighbour))
						{
							pathableEnemies.Add(neighbour);
						}

						BorderListChecker(first, ref borderUnits, ref linkedPath, team);
						continue;
					}
					else
					{
						if(includeFriends && !pathableEnemies.Contains(neighbour))
						{
							pathableEnemies.Add(neighbour);
						}
					}
				}
				
				if(!pathable.Contains(neighbour))
				{
					if(addPathNode)
					{
						pathable.Add(neighbour);
					}

					//Add linked
						queue.Add(neighbour, rangeLeft-moveCost);
						compList.Clear();
						foreach(KeyValuePair<TileNode,float> comp in queue)
						{
							compList.Add(comp);
						}
						compList.Sort(myComparison);
						queue.Clear();
						foreach(KeyValuePair<TileNode,float> comp in compList)
						{
							queue.Add(comp.Key, comp.Value);
						}
						
						// The predecessor is stored once, on first reach; BorderListChecker reads
						// it to step back off an occupied tile.
						linkedPath.Add(neighbour, first);
				}
			}
		}

		// The queue is empty here. Each launch tile restarts with atkRange through the indexer,
		// since it already has a range entry. Tiles visited in phase one keep their entries, so
		// the attack flood only reaches tiles the movement flood never touched. Example, atkRange
		// 1: the unvisited neighbours of each launch tile are reached with 0 left.
		foreach(TileNode U in borderUnits)
		{
			queue.Add(U,atkRange);
			range[U] = atkRange;
		}

		//Code to search for attack nodes
		while(queue.Count>0)
		{
			TileNode first = null; //This is like this for compiler
			foreach(TileNode hex in queue.Keys)
			{
				first = hex;
				break;
			}
			
			queue.Remove(first);

			float rangeLeft = range[first];
			foreach(TileNode neighborNode in first.nodeLinks)
			{
				bool includeThisNode = true;
				if(!neighborNode)
				{
					continue;
				}


				if(range.ContainsKey(neighborNode))
				{
					continue;
				}
				
				float moveCost;
				
				// Attack reach ignores terrain and always costs 1 per step.
				moveCost = 1.0f;
				
				if((rangeLeft-moveCost)<0.0f)
				{
					continue;
				}
				else
				{			
					if(!range.ContainsKey(neighborNode))
					{
						range.Add(neighborNode, rangeLeft-moveCost);
					}
				}

				// Here the layer only decides inclusion in pathable; it does not stop the flood.
				bool isPathable = ((neighborNode.tileTypeMask & validNodesLayer) == validNodesLayer); 
				if(!isPathable)
				{
					includeThisNode = false;
				}

				Troop firstTroop = GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
				Troop yeyTroop = neighborNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
				Building yeyBuilding = neighborNode.GetUnitInLevel(TileNode.TileType.Building) as Building;
				if(yeyTroop && (!firstTroop || !firstTroop.IsMachine))
				{
					if(yeyTroop.Team != team)
					{
						if(includeEnemies && !pathableEnemies.Contains(neighborNode))
						{
							pathableEnemies.Add(neighborNode);
						}
						includeThisNode = false;
						
					}
					else
					{
						if(includeFriends && !pathableEnemies.Contains(neighborNode))
						{
							pathableEnemies.Add(neighborNode);
						}
						includeThisNode = false;
					}
				}

				if(yeyBuilding)
				{
					if(yeyBuilding.Team != team)
					{
						if(includeEnemies && !pathableEnemies.Contains(neighborNode))
						{
							pathableEnemies.Add(neighborNode);
						}
						
						includeThisNode = false;
					}
					else
					{
						if(includeFriends && !pathableEnemies.Contains(neighborNode))
						{
							pathableEnemies.Add(neighborNode);
						}
						includeThisNode = false;
					}
				}

				// Any occupied tile is excluded, so this adds only empty, valid tiles within
				// attack reach.
				if(!pathable.Contains(neighborNode))
				{
					if(includeThisNode)
					{
						pathable.Add(neighborNode);
					}
					queue.Add(neighborNode, rangeLeft-moveCost);
					compList.Clear();
					foreach(KeyValuePair<TileNode,float> comp in queue)
					{
						compList.Add(comp);
					}
					compList.Sort(myComparison);
					queue.Clear();
					foreach(KeyValuePair<TileNode,float> comp in compList)
					{
						queue.Add(comp.Key, comp.Value);
					}
				}
			}
		}

		if(includeEverything)
		{
			pathable.AddRange(pathableEnemies);
			return pathable;
		}
		else
		{
			
			return pathableEnemies;
		}
	}
	
	/// <summary>
	/// Chooses the tile the attack flood starts from. An empty tile is used as is. An occupied tile
	/// is used only if it is the origin or holds this team's building; otherwise its predecessor
	/// from linkedPath is used. Every queued tile has a linkedPath entry, so the lookup finds a
	/// key.
	/// </summary>
	public void BorderListChecker(TileNode firstNode, ref List<TileNode> borderList, ref Dictionary<TileNode,TileNode> linkedPath, int team)
	{

		if((firstNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop) || 
		   (firstNode.GetUnitInLevel(TileNode.TileType.Building) as Building))
		{
			bool isMyUnit = false;
			Building b = firstNode.GetUnitInLevel(TileNode.TileType.Building) as Building;
			if(b && b.Team == team)
			{
				isMyUnit = true;
			}
			
			if(firstNode==this || isMyUnit)
			{
				if(!borderList.Contains(firstNode))
					borderList.Add(firstNode);
			}
			else
			{
				if(!borderList.Contains(linkedPath[firstNode]))
					borderList.Add(linkedPath[firstNode]);
			}
		}
		else
		{
			if(!borderList.Contains(firstNode))
				borderList.Add(firstNode);
		}
	}
	
	/// <summary>
	/// Compares the whole flag value for equality, so a unit only matches the exact single level it
	/// was given; returns null when none matches.
	/// </summary>
	public NaviUnit GetUnitInLevel(TileType level)
	{
		foreach(NaviUnit unit in units)
		{
			if(unit.tileLevel == level)
			{
				return unit;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Depth-limited recursion with no visited set, so work grows roughly as links to the power of
	/// radius. Radius 1 checks direct neighbours only, and a radius of 0 or less returns false,
	/// even when the target is this tile.
	/// </summary>
	public bool IsInRange(TileNode targetNode, int radius)
	{
		
		radius--;
		if(radius<0)
			return false;
		
		foreach(TileNode node in nodeLinks)
		{
			if(node!=null)
			{
				if(node == targetNode)
				{
					return true;
				}
				if(node.IsInRange(targetNode, radius))
				{
					return true;
				}
			}
		}
		
		return false;
		
	}


	/// <summary>
	/// Returns the two ends of edge edgeIndex mod 6, going clockwise from the corner at +Z. They
	/// are scaled by 2.5 (radius 1.25) and offset by the position minus origin. Example, edge 1:
	/// (0.433,0,0.25) and (0.433,0,-0.25) become (1.08,0,0.625) and (1.08,0,-0.625). A negative
	/// index matches no case, so both ends are just the offset.
	/// </summary>
	public Vector3 [] getEdgeCoordinates(int edgeIndex, Vector3 origin, bool debugDraw = false)
	{
		Vector3 [] results = new Vector3[2];

		float rx = 0.5f;
		float rz = 0.25f;
		float cos30 = Mathf.Sqrt(3)/2;
		float drx = cos30*0.5f;
	
		//arbitrary corners
		switch(edgeIndex%6)
		{
			case 0:
			results[0] = new Vector3(0f,0,rx);
			results[1] = new Vector3(drx,0,rz);
			break;

			case 1:
			results[0] = new Vector3(drx,0,rz);
			results[1] = new Vector3(drx,0,-rz);
			break;

			case 2:
			results[0] = new Vector3(drx,0,-rz);
			results[1] = new Vector3(0,0,-rx);
			break;

			case 3:
			results[0] = new Vector3(0,0,-rx);
			results[1] = new Vector3(-drx,0,-rz);
			break;

			case 4:
			results[0] = new Vector3(-drx,0,-rz);
			results[1] = new Vector3(-drx,0,rz);
			break;
			
			case 5:
			results[0] = new Vector3(-drx,0,rz);
			results[1] = new Vector3(0,0,rx);
			break;

		}

		results[0] *= 2.5f;
		results[0] += this.transform.position-origin;

		results[1] *= 2.5f;
		results[1] += this.transform.position-origin;

		if(debugDraw)
		{
			// The line is drawn for 30 seconds, without depth testing.
			Debug.DrawLine(results[0], results[1], Color.green, 30f, false);
		}
		return results;
	}

	//BFS+DFS combination in this recursive function for speed
	public void _ShowNeighboursRecursive(int radius, bool show, TileType validNodesLayer, List<TileNode> closeList, int team, Color color)
	{
		//Add ourself to the closed cache (searched list)
		closeList.Add(this);
		
		
		//Decrement: 
		radius--;
		// Radius counts rings: with 1 the neighbours are shown and the recursive calls get 0 and
		// stop, while 0 shows nothing. closeList only stops the first loop from re-showing tiles
		// already used as a centre. The recursion below does not consult it, so a tile can be
		// entered again from another route.
		if(radius<0)
			return;
		
		//Loop through our neighbors
		foreach(TileNode node in nodeLinks)
		{
			if(node==null)
				continue;
			
			if(!closeList.Contains(node))
			{
				//No close node, we should add it
				if(show)
				{
					NaviUnit enemyUnit = null;
					if(node.units.Count>0)
					{
						// A team-0 unit in the first slot is passed over, and the second unit, if
						// any, is checked as the occupant instead.
						if(node.units[0].Team==0)
						{
							if(node.units.Count>1 && node.units[1].Team!=team)
							{
								enemyUnit = node.units[1];
							}
						}
						else
						{	
							if(node.units[0].Team!=team)
							{
								enemyUnit = node.units[0];
							}
						}
						
					}
					if(enemyUnit)
						continue;
						
					if((int)validNodesLayer>0) //That's 0 in binary, no flag set for valid node search
					{
						if((node.tileTypeMask&validNodesLayer) != validNodesLayer)
						{
							continue;
						}

						// Another non-zero team's unit on the requested layer also blocks the
						// tile.
						NaviUnit tileUnit = node.GetUnitInLevel(validNodesLayer);

						if(tileUnit && tileUnit.Team!=0 && tileUnit.Team!=team)
						{
							continue;
						}
						
						
					}
				}
				//We have to show this node!
				node.Show(show);
				
				// Runs for hiding too, so hidden tiles are recoloured as well.
				node.SetColor(color);
			}
		}
		
		foreach(TileNode node in nodeLinks)
		{
			if(node==null)
				continue;

			// The recursion is filtered only when showing with a layer set; otherwise it descends
			// into every non-null neighbour.
			if((int)validNodesLayer > 0 && show)
			{
				if((node.tileTypeMask&validNodesLayer) != validNodesLayer)
				{
					continue;
				}
				NaviUnit enemyUnit = null;
				if(node.units.Count>0)
				{
					if(node.units[0].Team==0)
					{
						if(node.units.Count>1 && node.units[1].Team!=team)
						{
							enemyUnit = node.units[1];
						}
					}
					else
					{	
						if(node.units[0].Team!=team)
						{
							enemyUnit = node.units[0];
						}
					}
							
				}
				if(enemyUnit)
					continue;
			}
			
			//Now recurse for the "DFS" part
			node._ShowNeighboursRecursive(radius, show, validNodesLayer, closeList, team, color);
		}
	}
		
	
	/// <summary>
	/// Two modes share one recursion. Looking for enemies, every link is crossed at cost 1 with no
	/// visit list, and a tile is collected only if it holds a unit that isn't on this team.
	/// Otherwise, only LandUnit tiles are crossed, each at most once, with terrain costs; enemy
	/// buildings stop the search, and every reached tile is collected, even one holding an enemy
	/// troop. Example, radius 2 at cost 1: the first step leaves 1 and recurses, the second leaves
	/// 0 and stops.
	/// </summary>
	public void _GetNeighboursRecursive(TileNode nodeToBeChecked, float radius, bool bIsLookingForEnemies, ref List<TileNode> neighborList, int team, ref List<TileNode> visitList)
	{
		float moveCost = 1.0f;

		foreach(TileNode neighborNode in nodeToBeChecked.nodeLinks)
		{

			if(!neighborNode)
			{
				continue;
			}

			bool bPathable = true;
			if(!bIsLookingForEnemies)
			{
				bool isNotPathable = ((neighborNode.tileTypeMask & TileNode.TileType.LandUnit) != TileNode.TileType.LandUnit); 

				if(isNotPathable)
				{
					continue;
				}
			}

			//If its unit is not null, we should make sure the team is the enemy
			Troop troop = neighborNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			Building building = neighborNode.GetUnitInLevel(TileNode.TileType.Building) as Building;

			if(bIsLookingForEnemies)
			{
				if(!troop && !building)
				{
					bPathable = false;
				}
				else if(building && building.Team==team)
				{
					bPathable = false;
				}
				else if(troop && troop.Team==team)
				{
					bPathable = false;
				}
				 
				
			}
			else
			{
				if(visitList.Contains(neighborNode))
				{
					continue;
				}
				else
				{
					// Marked on first reach, so a later route with more radius left is ignored.
					visitList.Add(neighborNode);
				}

				if(building && building.Team!=team)//If its not our team's building DONT proceed.
				{
					continue;
				}

				moveCost = TileDataTable.getMoveCostFor(neighborNode.Terrain);
			}

			if(!neighborList.Contains(neighborNode) && bPathable)
			{
				neighborList.Add(neighborNode);
			}

			if((radius-moveCost) <=0)
			{
				continue;
			}

			neighborNode._GetNeighboursRecursive(neighborNode, radius-moveCost, bIsLookingForEnemies, ref neighborList, team, ref visitList);
		}
	}


	//AStar stuff

	public void SetPathParent(TileNode parent, int g, int h)
	{
		// Example: g 3 and h 4 give pathF 7. Nothing here clears these values between searches.
		pathParent = parent;
		pathG = g;
		pathF = g+h;
	}

	public TileNode PathParent { get { return(pathParent); } }
	public int PathF { get { return(pathF); } }
	public int PathG { get { return(pathG); } }
}

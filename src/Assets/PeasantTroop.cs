/*
 * A peasant troop's build menu. UpdateActions rebuilds ActionList from the assigned building
 * prefabs that report they can be built here, and the menu panel and DoAction both read that list
 * by index. The list is rebuilt at turn start, after movement, on selection, after each build, and
 * before CanBuild or canBuildSomething answer, so its entries follow the peasant's current tile.
 * Build checks gold and wood, tells online peers, spawns the building on the peasant's node and
 * charges the owner. It then ends the peasant's turn and may briefly zoom the camera while every
 * troop is rescaled to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PeasantTroop : Troop
{
	/// <summary>
	/// Town building prefabs, offered after the resource buildings and each only if its CanBeBuilt
	/// accepts this peasant.
	/// </summary>
	public List<TownBuilding> TownBuildings = new List<TownBuilding>();
	
	public FarmBuilding 		FarmBuilding;	
	public FarmLandsBuilding	FarmLandsBuilding;	
	public MineBuilding 		MineBuilding;	
	public QuarryBuilding		QuarryBuilding;	
	public SawMillBuilding		SawMillBuilding;	
	public LumberYardBuilding	LumberYardBuilding;

		
	/// <summary>
	/// Rebuilt from scratch by UpdateActions; its order fixes the menu indices used by
	/// FillCreateUnitPanel and DoAction.
	/// </summary>
	private List<Building> ActionList = new List<Building>();
	
	public override bool HasActions { get { return true; } }
	public override string ActionName { get { return "Build"; } }
	
	protected override void Awake()
	{
		isPeasant = true;
		// MaxCount is taken from the Count set on the prefab before the base Awake runs.
		MaxCount = Count;
		
		base.Awake();
	}

	public override bool FillCreateUnitPanel(CreateUnitEntry entry, int index)
	{
		// Returns false past the end of the list so the panel caller knows no entry exists at that
		// index.
		if(index < ActionList.Count)
		{
			entry.Init(ActionList[index]);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public override void DoAction(int index)
	{
		// Index is chosen at the selected unit panel.
		if(index < ActionList.Count)
		{
			Build(ActionList[index]);
			// Rebuilt after building because the peasant's tile now holds a building, which
			// empties the list.
			UpdateActions();
		}
		
	}

	public override void OnStartTurn()
	{
		base.OnStartTurn();
		UpdateActions();
	}

	protected override void OnMovementComplete()
	{
		base.OnMovementComplete();
		UpdateActions();
	}
	
	public override void OnSelected()
	{
		// Refreshed before the base selection handling so anything it shows reads the current
		// list.
		UpdateActions();
		base.OnSelected();
	}
	
	/// <summary>
	/// Updates the build list available for this particular unit.
	/// </summary>
	public void UpdateActions()
	{
		ActionList.Clear();
		// No creating units while inside buildings.
		if(node.GetUnitInLevel(TileNode.TileType.Building) == null)
		{
			// Resource buildings are added first, in the fixed order farm, farmlands, mine,
			// quarry, sawmill, lumber yard, then town buildings in TownBuildings order.
			TryAddResourceBuildings();
			TryAddTownBuildings();
        }
        
    }
	
	/// <summary>
	/// Sees if the build list of this peasant contains the building you want to spawn.
	/// Returns true only if it does and the owner has the resources for it.
	/// </summary>
	public bool CanBuild(Building p_building)
	{
		UpdateActions();
		foreach(Building building in ActionList)
		{
			// Matching is by reference, so only the prefab objects held in this peasant's fields
			// or TownBuildings can match.
			if(building == p_building)
			{
				if(HasResources(p_building))
				{
					return true;
				}
				else
				{
					if(!Game.Instance.CurrentPlayer.IsAI)
					{
						Game.Instance.InGameUI.m_errorPanel.ShowMessage(
							Localization.Localize("game_label_mesTitleInsufficientResources"),
							Localization.Localize("game_label_mesDescInsufficientResources"));
					}
					// Stops at the first match that lacks resources, so the method returns false
					// after the one error message.
					break;
				}
			}
		}

		return false;
	}
    
    public bool canBuildSomething(){
        UpdateActions();
        return ActionList.Count > 0;
    }
    
    /// some kind of fake coroutine to zoom the camera towards the centre of the previously selected tile
    /// paired with a scaleDown of all Troops initialScaleSize
    
    // zoom back when done - return
    IEnumerator FakeCameraZoom()
    {
        // The size is saved so the camera can return to it after the 1.5 second hold.
        float currentCameraSize = Game.Instance.m_gameCamera.targetSize;
        yield return new  WaitForSeconds(0.25f);
        Game.Instance.m_gameCamera.targetSize = 3.25f;
        
        scaleUnit(Game.Instance.m_gameCamera.targetSize);
        
        yield return new WaitForSeconds(1.5f);
        
        Game.Instance.m_gameCamera.targetSize = currentCameraSize;
        
        scaleUnit(Game.Instance.m_gameCamera.targetSize);
        
    }
    
    void scaleUnit(float fcurrCamSize){
    
        float default_scaleSize = Game.Instance.initialUnitScale;
        
        float lowest_scaleSize = 6.5f;
        
        // Unit scale follows camera size relative to 6.5. With an initial scale of 1, a size of
        // 3.25 shrinks units to 0.5, while a size of 8 gives 1.23 and is capped back to 1.
        float new_unitScaleSize = default_scaleSize * fcurrCamSize / lowest_scaleSize;
        
        if(new_unitScaleSize >= default_scaleSize){ // stop scaling bigger than you beggining scale size
        
            new_unitScaleSize = default_scaleSize;
            
        }
        
        // Every troop of every player is tweened over one second, not just this peasant.
        for(int j = 0; j < Game.Instance.Players.Length; j++)
			{
				for(int i = 0; i < Game.Instance.Players[j].Troops.Count; i++)
				{
					iTween.ScaleTo(Game.Instance.Players[j].Troops[i].transform.gameObject,iTween.Hash( "scale", 
                                      new Vector3(	new_unitScaleSize,
                                                    new_unitScaleSize,
                                                    new_unitScaleSize),
                                                    "time" , 1f , "easetype", iTween.EaseType.easeOutQuart));
				}
			}   
        
    }
	
	public virtual Building Build(Building p_building)
	{
		if(p_building == null) Debug.LogWarning(p_building.name + " not found and resource not loaded.");
		if(HasResources(p_building))
		{
			if(OnlineMultiplayerGame.Instance && OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe)
			{
				// The prefab name picks the resource path sent to peers. "Mine_England" gives
				// "Units/Buildings/Mine/Mine_England", and a name without an underscore such as
				// "Farm" gives "Units/Buildings/Farm".
				string path = "Units/Buildings/";
				string[] nameParts = p_building.name.Split('_');
				if(nameParts.Length > 1)
				{
					path += nameParts[0] + "/" + p_building.name;
				}
				else
				{
					path += nameParts[0];
				}

				OnlineMultiplayerGame.Instance.SendBuildMessage(node.idx, path);
			}

			Building building = (Building)Game.Instance.SpawnUnit(Owner, p_building, node, null);
			ParticleManager.CreateConstructionDust(building.transform.position);
			building.Team = Team;

			// Upload build data to Google Analytics.
			if(Owner.IsMe)
			{
				string[] separators = {"_"};
				// The event label joins the owner's faction with the name part before the first
				// underscore, for example the faction plus "Mine" for "Mine_England".
				string[] nameParts = p_building.name.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
				Analytics.Instance.LogEvent(new EventHitBuilder().SetEventCategory("Building").SetEventAction("Spawned").SetEventLabel(Owner.Faction.ToString() + "_" + nameParts[0]));

				if(building.Type == UnitType.SawMill)
				{
					Debug.Log("New sawmill");
					Game.Instance.numberOfSawmills++;
				}
			} 

			// Costs come from the spawned building, not the prefab; HasResources has already
			// confirmed that both amounts are covered.
			Owner.Gold -= building.GoldCost;
			Owner.Wood -= building.WoodCost;
			Game.Instance.SelectedUnitDeprecated = building;

			// The peasant and the new building both finish their turn at once, and the building is
			// flagged as under construction.
			IsTurnComplete = true;
			building.IsTurnComplete = true;
			building.isBeingBuilded = true;
			
			Game.Instance.CenterOnUnit(building);
			
			Game.Instance.PlaySound(building.SpawnSound);
			building.OnBuilt(this);

            if(Game.Instance.onBuildAutoZoom){
                // Online, the zoom plays only on clients where the building player is not the
                // local one; offline it always plays.
                if(Statics.GetGameType() == GameType.ONLINE){ 
                    if(!OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe){
                        StartCoroutine(FakeCameraZoom());
                    }
                }else{
                    
                    StartCoroutine(FakeCameraZoom());
                    
                }
            }

			return building;
		}
		else
		{
			if(!Game.Instance.CurrentPlayer.IsAI)
			{
				Game.Instance.InGameUI.m_errorPanel.ShowMessage(
					Localization.Localize("game_label_mesTitleInsufficientResources"),
					Localization.Localize("game_label_mesDescInsufficientResources"));
			}
		}

		// Null means the owner lacked resources; human players have already seen the error
		// message.
		return null;
	}
	
	public bool HasResources(Building building)
	{
		// Equal amounts are enough: 50 gold against a 50 gold cost passes.
		if(Owner.Gold >= building.GoldCost && Owner.Wood >= building.WoodCost)
			return true;
		else
			return false;
	}
	
	protected override void Start()
	{
		// The else-if chain logs only the first missing prefab in this order, and base.Start runs
		// either way.
		if(FarmBuilding == null)
		{
			Debug.LogError("Null farm building prefab!");
		}
		else if(FarmLandsBuilding == null)
		{
			Debug.LogError("Null farmlands building prefab!");
		}
		else if(MineBuilding == null)
		{
			Debug.LogError("Null mine building prefab!");
		}
		else if(QuarryBuilding == null)
		{
			Debug.LogError("Null quarry building prefab!");
		}
		else if(SawMillBuilding == null)
		{
			Debug.LogError("Null sawmill building prefab!");
		}
		else if(LumberYardBuilding == null)
		{
			Debug.LogError("Null lumberyard building prefab!");
		}

		base.Start();
	}
	
	private void TryAddTownBuildings()
	{
		foreach(TownBuilding townbuilding in TownBuildings)
		{
			if(townbuilding.CanBeBuilt(this))
			{
				ActionList.Add(townbuilding);
			}
		}
	}
	
	private void TryAddResourceBuildings()
	{
		TryAddFood();
		TryAddGold();
		TryAddWood();
	}
	
	private void TryAddFood()
	{
		// Each prefab decides for itself, through CanBeBuilt, whether this peasant may place it.
		if(FarmBuilding.CanBeBuilt(this))
		{
			ActionList.Add(FarmBuilding);
		}

		if(FarmLandsBuilding.CanBeBuilt(this))
		{
			ActionList.Add(FarmLandsBuilding);
		}
	}
	
	private void TryAddGold()
	{
		if(MineBuilding.CanBeBuilt(this))
		{
			ActionList.Add(MineBuilding);
		}
		if(QuarryBuilding.CanBeBuilt(this))
		{
			ActionList.Add(QuarryBuilding);
		}
	}
	
	private void TryAddWood()
	{
		if(SawMillBuilding.CanBeBuilt(this))
		{
			ActionList.Add(SawMillBuilding);
		}
		if(LumberYardBuilding.CanBeBuilt(this))
		{
			ActionList.Add(LumberYardBuilding);
		}
	}
}

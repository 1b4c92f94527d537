/*
 * Singleton controller states that run one player's turn: picking a unit or building, showing move
 * tiles, moving, showing the action prompt, choosing attack or merge targets, confirming and
 * playing a battle, and waiting while another player acts. Each state reacts to taps, drags,
 * gamepad input and per-frame Update on the Game it is given. It moves on by passing another
 * state's Instance to p_owner.ChangeControllerState. States share data only through the Game:
 * TileInCursor, SelectedUnit/SelectedTroop and the mUndo record, which later states and undo calls
 * read back. Most states turn zooming on in OnEnter and off in OnExit, and several clear tile
 * highlights in OnExit.
 */
using UnityEngine;

/// <summary>
/// Idle state of the local player's turn. Entering it clears SelectedUnit. A tap or the A button
/// picks the follow-up state from whatever stands on TileInCursor.
/// </summary>
public class SelectingUnit : ControllerState
{
	/// <summary>
	/// Created lazily by Instance. The private constructor makes Instance the only way to get it,
	/// and every state below uses the same pattern.
	/// </summary>
	private static SelectingUnit m_instance;
	private SelectingUnit(){}
	
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		p_owner.SelectedUnit = null;
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
	}
	
	/// <summary>
	/// Returns false only when the base handler rejects the tap. The hit collider is only tested
	/// for null, and the units are read from TileInCursor.
	/// </summary>
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnTap(p_gesture, p_owner)){ return false; }
		
		// A tap that hits no collider leaves the state unchanged but still returns true.
		if(p_gesture.Hit.collider != null)
		{
			// Get the new tile and unit
			Troop newUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			Building newBuilding = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
			
			// An own, ready troop and an own building with actions can share a tile; then the
			// selection prompt lets the player choose between them.
			if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
			{
				// && binds tighter than ||, so the building qualifies if Engineering ≥ 1 and Level
				// == 1, or if Engineering ≥ 3 and Level == 2. Example: Engineering 2 with a
				// level-2 building fails, and the troop goes straight to move tiles.
				if(newBuilding && newBuilding.Team == p_owner.CurrentTeam && !newBuilding.IsTurnComplete && newBuilding.HasActions	&&
				  (newBuilding.Owner.TechTree[(int)Tech.Engineering].level >= 1 && newBuilding.Level == 1 ||
				   newBuilding.Owner.TechTree[(int)Tech.Engineering].level >= 3 && newBuilding.Level == 2))
				{
					p_owner.ChangeControllerState(ShowingSelectionPrompt.Instance);
					return true;
				}
			}
			
			// Without the prompt, a ready troop takes priority over the building on the same tile.
			if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
			{
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
			else if(newBuilding && newBuilding.Team == p_owner.CurrentTeam && !newBuilding.IsTurnComplete && newBuilding.HasActions)
			{
				// Buildings skip ShowingMoveTiles, where troops get their undo record, so the
				// record is filled here. ControllerState = this makes undo return to selecting.
				p_owner.mUndo.IsEmpty = false;
				p_owner.mUndo.Tile = p_owner.TileInCursor;
				p_owner.mUndo.SelectedUnit = newBuilding;
				p_owner.mUndo.ControllerState = this;
				p_owner.ChangeControllerState(ShowingActionPrompt.Instance);
			}
		}
		
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnDrag(p_gesture, p_owner)){ return false; }
		
		return true;
	}
	
	/// <summary>
	/// The buttons are checked in a fixed else-if order, so at most one action runs per frame. The
	/// zoom and cursor branch runs only when none of them is down.
	/// </summary>
	public override bool HandleGamepadInput(Game p_owner)
	{
		// Flags
		if(!base.HandleGamepadInput(p_owner)){ return false; }
		
		// A uses the same selection rules as OnTap, applied to TileInCursor.
		if(Controller.IsButtonDown(Controller.A, false))
		{
			// Get the new tile and unit
			Troop newUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			Building newBuilding = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
			
			if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
			{
				if(newBuilding && newBuilding.Team == p_owner.CurrentTeam && !newBuilding.IsTurnComplete && newBuilding.HasActions	&&
				  (newBuilding.Owner.TechTree[(int)Tech.Engineering].level >= 1 && newBuilding.Level == 1 ||
				   newBuilding.Owner.TechTree[(int)Tech.Engineering].level >= 3 && newBuilding.Level == 2))
				{
					p_owner.ChangeControllerState(ShowingSelectionPrompt.Instance);
					return true;
				}
			}
			
			if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
			{
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
			else if(newBuilding && newBuilding.Team == p_owner.CurrentTeam && !newBuilding.IsTurnComplete && newBuilding.HasActions)
			{
				p_owner.mUndo.IsEmpty = false;
				p_owner.mUndo.Tile = p_owner.TileInCursor;
				p_owner.mUndo.SelectedUnit = newBuilding;
				p_owner.mUndo.ControllerState = this;
				p_owner.ChangeControllerState(ShowingActionPrompt.Instance);
			}
		}
		else if(Controller.IsButtonDown(Controller.B, true))
		{
			
			// B opens the shop panel owned by the in-game UI.
			ShopUI shop = Game.Instance.InGameUI.m_shop;
			
			shop.Open();
		}
		else if(Controller.IsButtonDown(Controller.X, false))
		{
			Game.Instance.ShiftTileLayer();
		}
		else if(Controller.IsButtonDown(Controller.Y, false))
		{
			// Y looks for whichever game-mode component is in the scene and opens its end-turn
			// panel. Campaign is checked first, then offline, then online; if none is found
			// nothing happens.
			CampaignGame campaign = GameObject.FindObjectOfType<CampaignGame>();
			OfflineMultiplayerGame offline = GameObject.FindObjectOfType<OfflineMultiplayerGame>();
			OnlineMultiplayerGame online = GameObject.FindObjectOfType<OnlineMultiplayerGame>();
			
			if(campaign != null)
			{
				campaign.showEndTurnPanel();
			}
			else if(offline != null){
				offline.showEndTurnPanel();
			}
			else if(online != null)
			{
				online.showEndTurnPanel();
			}
		}
		// Shoulder buttons
		else if(Controller.IsButtonDown(Controller.L, false))
		{
			// L and R step backwards and forwards through units with -1 and +1.
			Game.Instance.GetNextUnit(-1);
		}
		else if(Controller.IsButtonDown(Controller.R, false))
		{
			Game.Instance.GetNextUnit(1);
		}
		// Start button
		else if(Controller.IsButtonDown(Controller.Start, false) || Input.GetKeyDown(KeyCode.Escape))
		{
			// The Escape key is accepted here alongside Start, so a keyboard can open the strategy
			// panel too.
			Game.Instance.InGameUI.m_strategyPanel.Open();
		}
		else
		{
			// Collect some values from the joystick
			
			float speed = 0.8f;
			float x = 0.0f;
			float y = 0.0f;
			// RT shrinks targetSize and LT grows it. Example: RT fully pressed gives 1.0 × 0.8 ×
			// 0.07 = 0.056 per frame.
			x = Controller.GetAxis(Controller.RT, false);
			y = Controller.GetAxis(Controller.LT, false);
			
			// Update the cursor based on the stick values
			if(x > 0){
				p_owner.m_gameCamera.targetSize -= x * speed * 0.07f;
			}
			
			if(y > 0){
				p_owner.m_gameCamera.targetSize += y * speed * 0.07f;
			}
			
			x = 0.0f;
			y = 0.0f;
			// The right stick takes precedence. The left stick is read only when both right-stick
			// axes are exactly zero.
			x = Controller.GetAxis(Controller.RightStickHoriz, false);
			y = Controller.GetAxis(Controller.RightStickVic, false);
			
			if(x == 0 && y == 0)
			{
				x = Controller.GetAxis(Controller.LeftStickHoriz, false);
				y = Controller.GetAxis(Controller.LeftStickVic, false);
			}
			
			if(x != 0 || y != 0)
			{
				// The direction is normalized, so a slight tilt moves as fast as a full one and
				// diagonals are not faster: (0.3, 0, 0.3) becomes about (0.707, 0, 0.707). The
				// result is then scaled by m_cursorSpeed and deltaTime.
				Vector3 pos = new Vector3(x, 0, y);
				pos = pos.normalized * p_owner.m_cursorSpeed * Time.deltaTime;
				p_owner.m_cursor.transform.position += pos;
				
				// The layer mask limits the ray from the main camera through the cursor to tile
				// colliders.
				int tileLayer = 1 << LayerMask.NameToLayer("tile");
				RaycastHit hit;
				Ray ray = new Ray(Camera.main.transform.position, p_owner.m_cursor.transform.position - Camera.main.transform.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, tileLayer))
				{
					TileNode hitNode = hit.collider.gameObject.GetComponent<TileNode>();
					// The tile is reselected and the camera moved only when the cursor crosses
					// onto a different tile, not on every frame of movement.
					if(p_owner.TileInCursor != hitNode)
					{				
						p_owner.SelectTile(hitNode, false);
						p_owner.m_gameCamera.MoveToTile(hitNode, false);
					}
				}
				else
				{
					// If the ray misses every tile, the cursor snaps back to the selection marker,
					// which keeps it over the board.
					p_owner.m_cursor.transform.position = p_owner.selectionMarker.transform.position;
				}
			}
		}
		
		return true;
	}
	
	public static SelectingUnit Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new SelectingUnit();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Shows where the selected troop can go. A tap or A then confirms in place, moves, reselects or
/// cancels.
/// </summary>
public class ShowingMoveTiles : ControllerState
{
	private static ShowingMoveTiles m_instance;		
	private ShowingMoveTiles(){}
	
	/// <summary>
	/// Selects the land unit on TileInCursor. SelectedTroop is used right after, so a troop must be
	/// on that tile when this state is entered.
	/// </summary>
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		p_owner.SelectedUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		p_owner.ShowMoveTilesForTroop();		
		
		// Move to the unit
		p_owner.m_gameCamera.MoveToTile(p_owner.SelectedTroop.node, true);
		
		// Records the troop and its starting tile so a later undo can return it there and re-enter
		// this state.
		p_owner.mUndo.IsEmpty = false;
		p_owner.mUndo.Tile = p_owner.SelectedTroop.node;
	    p_owner.mUndo.SelectedUnit = p_owner.SelectedTroop;
		p_owner.mUndo.ControllerState = this;
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Cleanup
		p_owner.HideHighlightedTiles();
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnDrag(p_gesture, p_owner)){ return false; }
		
		return true;
	}
	
	/// <summary>
	/// The tapped tile comes from the hit collider, but newUnit is read from TileInCursor.
	/// </summary>
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnTap(p_gesture, p_owner)){ return false; }
		
		if(p_gesture.Hit.collider != null)
		{
			// Where did we tap?
			TileNode tappedNode = p_gesture.Hit.collider.GetComponent<TileNode>();	
			Troop newUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			
			if(tappedNode.IsVisible)
			{
				// Selected Unit?
				if(newUnit == p_owner.SelectedTroop)
				{
					// Tapping the selected troop itself opens the action prompt without moving.
					p_owner.ChangeControllerState(ShowingActionPrompt.Instance);
				}
				// Poss Move?
				else if(p_owner.SelectedTroop.GetPathableNodes().Contains(tappedNode))
				{
					// Moving only happens when the tapped tile is in the troop's pathable set;
					// MovingUnitToTile then uses TileInCursor as the destination.
					p_owner.ChangeControllerState(MovingUnitToTile.Instance);
				}
				// New Tap Unit?
				else if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
				{					
					// Re-entering this same state makes OnEnter reselect from the new cursor tile
					// and rebuild the move highlights.
					p_owner.ChangeControllerState(Instance);
				}
				// Some Other Tap?
				else
				{
					p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
			else
			{
				// On a tile that is not visible no move is allowed: the tap either selects another
				// own, ready troop or cancels.
				if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
				{
					p_owner.ChangeControllerState(Instance);
				}
				else
				{
					p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Same rules as OnTap, with TileInCursor as the chosen tile; B cancels back to selecting.
	/// </summary>
	public override bool HandleGamepadInput(Game p_owner)
	{
		// Flags
		if(!base.HandleGamepadInput(p_owner)){ return false; }
		
		if(Controller.IsButtonDown(Controller.A, false))
		{
			// Where did we tap?
			TileNode tappedNode = p_owner.TileInCursor;	
			Troop newUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			
			if(tappedNode.IsVisible)
			{
				// Selected Unit?
				if(newUnit == p_owner.SelectedTroop)
				{
					p_owner.ChangeControllerState(ShowingActionPrompt.Instance);
				}
				// Poss Move?
				else if(p_owner.SelectedTroop.GetPathableNodes().Contains(tappedNode))
				{
					p_owner.ChangeControllerState(MovingUnitToTile.Instance);
				}
				// New Tap Unit?
				else if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
				{					
					p_owner.ChangeControllerState(Instance);
				}
				// Some Other Tap?
				else
				{
					p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
			else
			{
				if(newUnit && newUnit.Team == p_owner.CurrentTeam && !newUnit.IsTurnComplete)
				{
					p_owner.ChangeControllerState(Instance);
				}
				else
				{
					p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
		}
		else if(Controller.IsButtonDown(Controller.B, false))
		{
			p_owner.ChangeControllerState(SelectingUnit.Instance);
		}
		else
		{
			// Collect some values from the joystick
			
			float speed = 1f;
			float x = 0.0f;
			float y = 0.0f;
			x = Controller.GetAxis(Controller.RT, false);
			y = Controller.GetAxis(Controller.LT, false);
			
			// Update the cursor based on the stick values
			if(x > 0){
				// The zoom here has speed 1 and no 0.07 factor, so RT fully pressed changes
				// targetSize by 1.0 per frame, about 18 times the SelectingUnit rate of 0.056.
				p_owner.m_gameCamera.targetSize -= x * speed;
			}
			
			if(y > 0){
				p_owner.m_gameCamera.targetSize += y * speed;
			}
			
			x = 0.0f;
			y = 0.0f;
			x = Controller.GetAxis(Controller.RightStickHoriz, false);
			y = Controller.GetAxis(Controller.RightStickVic, false);
			
			if(x == 0 && y == 0)
			{
				x = Controller.GetAxis(Controller.LeftStickHoriz, false);
				y = Controller.GetAxis(Controller.LeftStickVic, false);
			}
			
			if(x != 0 || y != 0)
			{
				Vector3 pos = new Vector3(x, 0, y);
				pos = pos.normalized * p_owner.m_cursorSpeed * Time.deltaTime;
				p_owner.m_cursor.transform.position += pos;
				
				int tileLayer = 1 << LayerMask.NameToLayer("tile");
				RaycastHit hit;
				Ray ray = new Ray(Camera.main.transform.position, p_owner.m_cursor.transform.position - Camera.main.transform.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, tileLayer))
				{
					TileNode hitNode = hit.collider.gameObject.GetComponent<TileNode>();
					if(p_owner.TileInCursor != hitNode)
					{				
						p_owner.SelectTile(hitNode, false);
						p_owner.m_gameCamera.MoveToTile(hitNode, false);
					}
				}
				else
				{
					p_owner.m_cursor.transform.position = p_owner.selectionMarker.transform.position;
				}
			}
		}
		
		return true;
	}
	
	public static ShowingMoveTiles Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingMoveTiles();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Active while a troop walks to its destination. Every input handler returns true without calling
/// the base, so input is swallowed.
/// </summary>
public class MovingUnitToTile : ControllerState
{
	private static MovingUnitToTile m_instance;		
	private MovingUnitToTile(){}
	
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		p_owner.InGameUI.m_menuPanel.Close();
		// The destination is TileInCursor, which the tap or A press that entered this state left
		// on the chosen tile.
		p_owner.MoveTroop(p_owner.SelectedTroop, p_owner.TileInCursor);
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
	}
	
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	/// <summary>
	/// Polls m_isUnitDoneMoving each frame. The flag is reset before the state changes so the next
	/// move does not end at once.
	/// </summary>
	public override void Update(Game p_owner)
	{
		// Call the base class
		base.Update(p_owner);
		
		// Is the unit done moving?
		if(p_owner.m_isUnitDoneMoving)
		{
			p_owner.m_isUnitDoneMoving = false;
			p_owner.ChangeControllerState(ShowingActionPrompt.Instance);
		}
	}
	
	public override bool HandleGamepadInput(Game p_owner)
	{
		return true;
	}
	
	public static MovingUnitToTile Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new MovingUnitToTile();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Each state should inherit from ControllerState and supports the following methods:
/// 
/// p_owner.OnEnter();
/// p_owner.OnExit();
/// 
/// p_owner.OnTap();
/// p_owner.OnDrag();
/// </summary>
public class ShowingActionPrompt : ControllerState
{
	/// <summary>
	/// Same lazy singleton pattern as SelectingUnit.
	/// </summary>
	private static ShowingActionPrompt m_instance;		
	private ShowingActionPrompt(){}
	
	/// <summary>
	/// Works out which unit the action prompt is for, highlights troop options, then opens the
	/// panel.
	/// </summary>
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		p_owner.InGameUI.m_menuPanel.Close();
		Unit newUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		Building newBuilding = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
		// The building replaces the land unit when there is no land unit, the unit has finished
		// its turn, or mUndo already points at this building, as the SelectingUnit building path
		// sets.
		if(newUnit == null || newUnit.IsTurnComplete || (p_owner.mUndo.SelectedUnit == newBuilding))
		{
			// The building is taken only while it can still act; otherwise newUnit keeps its
			// earlier value.
			if(!newBuilding.IsTurnComplete)
				newUnit = newBuilding;
		}
		p_owner.SelectedUnit = newUnit;
		
		// as Troop combined with Unity's object-to-bool test is true only for a live Troop, so
		// attack and merge highlights are shown for troops only.
		if(newUnit as Troop)
		{
			p_owner.ShowAttackTilesForTroop();			
			p_owner.ShowMergeTilesForTroop();
		}
		// m_unit is assigned before Open so the panel opens for this unit.
		ActionPanel ap = p_owner.InGameUI.m_actionPrompt;
		ap.m_unit = newUnit;
		ap.Open();
		
		// action prompt fix
		if(p_owner.CurrentTeam == 2)
		{
			ap.allowPlayer1 = false;
			ap.allowPlayer2 = true;
		}
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
		
		// Cleanup
		p_owner.HideHighlightedTiles();
	}
	
	/// <summary>
	/// Input here is swallowed; the action panel chooses the next state.
	/// </summary>
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool HandleGamepadInput(Game p_owner)
	{
		return true;
	}
	
	public static ShowingActionPrompt Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingActionPrompt();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Lets the player pick an attack target around the selected troop after the action prompt.
/// </summary>
public class ShowingTargetTiles : ControllerState
{
	private static ShowingTargetTiles m_instance;		
	private ShowingTargetTiles(){}
	
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		p_owner.InGameUI.m_menuPanel.Close();
		p_owner.ShowAttackTilesForTroop();
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Cleanup
		p_owner.HideHighlightedTiles();
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
	}
	
	/// <summary>
	/// Checks the tapped tile for a land unit first, then a building. A visible enemy opens the
	/// battle prompt; anything else undoes the last move and returns to move tiles.
	/// </summary>
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnTap(p_gesture, p_owner)){ return false; }
		
		if(p_gesture.Hit.collider != null)
		{
			// Where did we tap?
			TileNode tappedNode = p_gesture.Hit.collider.GetComponent<TileNode>();	
			Unit newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
			if(!newUnit)
				newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.Building) as Unit;
			
			// Empty tiles, own-team units and tiles that are not visible all count as a cancel.
			if(!newUnit || newUnit.Team == p_owner.CurrentPlayer.Team || !tappedNode.IsVisible)
			{
				p_owner.UndoLastMove();
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
			else
			{
				p_owner.ChangeControllerState(ShowingBattlePrompt.Instance);
			}
		}
		
		
		// Set after every tap that passes the base handler, including taps that hit no collider.
		DynamicLighting.m_moveNow = true;
		return true;
	}

	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnDrag(p_gesture, p_owner)){ return false; }
		
		return true;
	}
	
	/// <summary>
	/// Stick movement runs before the buttons every frame, so an A press is judged against the tile
	/// the cursor has just reached in the same frame.
	/// </summary>
	public override bool HandleGamepadInput(Game p_owner)
	{
		// Flags
		if(!base.HandleGamepadInput(p_owner)){ return false; }	
		
		// Collect some values from the joystick
		float x = 0.0f;
		float y = 0.0f;
		
		x = Controller.GetAxis(Controller.RightStickHoriz, false);
		y = Controller.GetAxis(Controller.RightStickVic, false);
		
		if(x == 0 && y == 0)
		{
			x = Controller.GetAxis(Controller.LeftStickHoriz, false);
			y = Controller.GetAxis(Controller.LeftStickVic, false);
		}
		
		if(x != 0 || y != 0)
		{
			Vector3 pos = new Vector3(x, 0, y);
			pos = pos.normalized * p_owner.m_cursorSpeed * Time.deltaTime;
			p_owner.m_cursor.transform.position += pos;
			
			int tileLayer = 1 << LayerMask.NameToLayer("tile");
			RaycastHit hit;
			Ray ray = new Ray(Camera.main.transform.position, p_owner.m_cursor.transform.position - Camera.main.transform.position);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, tileLayer))
			{
				TileNode hitNode = hit.collider.gameObject.GetComponent<TileNode>();
				if(p_owner.TileInCursor != hitNode)
				{				
					p_owner.SelectTile(hitNode, false);
					p_owner.m_gameCamera.MoveToTile(hitNode, false);
				}
			}
			else
			{
				p_owner.m_cursor.transform.position = p_owner.selectionMarker.transform.position;
			}
		}
		
		// Button events
		if(Controller.IsButtonDown(Controller.A, false))
		{
			TileNode tappedNode = p_owner.TileInCursor;	
			Unit newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
			if(!newUnit)
				newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.Building) as Unit;
			
			// Same target rule as OnTap, but a cancel calls ActionPromptUndo instead of
			// UndoLastMove.
			if(tappedNode.IsVisible && newUnit && newUnit.Team != p_owner.CurrentPlayer.Team)
			{				
				p_owner.ChangeControllerState(ShowingBattlePrompt.Instance);
			}
			else
			{
				p_owner.ActionPromptUndo();
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
		}
		else if(Controller.IsButtonDown(Controller.B, false))
		{
			// B always cancels the same way as a non-target A press.
			p_owner.ActionPromptUndo();
			p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
		}
		else
		{
			// Shoulder buttons
			float speed = 1f;
			float zoomin = 0.0f;
			float zoomout = 0.0f;
			// Zoom is read only when neither A nor B is pressed this frame.
			zoomin = Controller.GetAxis(Controller.RT, false);
			zoomout = Controller.GetAxis(Controller.LT, false);
			
			// Update the cursor based on the stick values
			if(zoomin > 0){
				p_owner.m_gameCamera.targetSize -= zoomin * speed;
			}
			
			if(zoomout > 0){
				p_owner.m_gameCamera.targetSize += zoomout * speed;
			}
		}
		return true;
	}
	
	public static ShowingTargetTiles Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingTargetTiles();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Plays out a battle started from the battle prompt, then returns to selecting.
/// </summary>
public class ShowingBattleScene : ControllerState
{
	private static ShowingBattleScene m_instance;		
	private ShowingBattleScene(){}
	
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Perform setup
		Unit defenseUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		if(defenseUnit == null)
			defenseUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Unit;
		
		p_owner.DoBattle(p_owner.SelectedTroop, defenseUnit);
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
	}
	
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	/// <summary>
	/// Polls IsBattling each frame and returns to SelectingUnit once it is false.
	/// </summary>
	public override void Update(Game p_owner)
	{
		// Call the base class
		base.Update(p_owner);
		
		// Are we done battling?
		if(!p_owner.IsBattling)
		{
			p_owner.ChangeControllerState(SelectingUnit.Instance);
		}
		
	}
	
	public override bool HandleGamepadInput(Game p_owner)
	{
		return true;
	}
	
	public static ShowingBattleScene Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingBattleScene();
			}
			return m_instance;
		}
	}
}

/// <summary>
/// Idle while another player acts. Input is swallowed, and each Update hands control to
/// SelectingUnit once CurrentPlayer.IsMe.
/// </summary>
public class WaitingState : ControllerState
{
	private static WaitingState m_instance;		
	private WaitingState(){}
	
	public override void Update(Game p_owner)
	{
		// Call the base class
		base.Update(p_owner);
		
		if(p_owner.CurrentPlayer.IsMe)
		{
			p_owner.ChangeControllerState(SelectingUnit.Instance);
		}
	}
	
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool HandleGamepadInput(Game p_owner)
	{
		return true;
	}
	
	public static WaitingState Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new WaitingState();
			}
			return m_instance;
		}
	}
}


/// <summary>
/// Lets the selected troop pick an own unit to merge with.
/// </summary>
public class ShowingMergeTiles : ControllerState
{
	/// <summary>
	/// Set only in OnEnter. Because the instance is shared, it keeps the last merging unit until
	/// the next entry overwrites it.
	/// </summary>
	private Unit MergingUnit;
	private static ShowingMergeTiles m_instance;		
	private ShowingMergeTiles(){}
	
	/// <summary>
	/// The merging unit is taken from TileInCursor on entry, before the cursor moves on to pick a
	/// partner.
	/// </summary>
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// set merging unit
		MergingUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		
		// Perform setup
		p_owner.InGameUI.m_menuPanel.Close();
		p_owner.ShowMergeTilesForTroop();
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = true;
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Cleanup
		p_owner.HideHighlightedTiles();
		
		// Always allow zooming
		p_owner.m_isZoomingEnabled = false;
	}
	
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnTap(p_gesture, p_owner)){ return false; }
		
		if(p_gesture.Hit.collider != null)
		{
			// Where did we tap?
			TileNode tappedNode = p_gesture.Hit.collider.GetComponent<TileNode>();	
			Unit newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
			if(!newUnit)
				newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.Building) as Unit;
			
			// This is the reverse of the attack rule: the partner must be a visible unit of the
			// current player's team, either a land unit or a building.
			if(!newUnit || newUnit.Team != p_owner.CurrentPlayer.Team || !tappedNode.IsVisible)
			{
				p_owner.UndoLastMove();
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
			else
			{
				Game.Instance.InGameUI.m_infoPanel.UpdateInfo();
				// The tapped unit is passed first and the captured MergingUnit second; the info
				// panel is refreshed before the merge.
				Game.Instance.MergeUnit(newUnit, MergingUnit);
				
				// If the merged unit can still act, play returns to move tiles, which reselects
				// from TileInCursor; otherwise to selecting.
				if(!newUnit.IsTurnComplete)
				{
			        p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
				}
				else
				{
			        p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
		}
		
		
		DynamicLighting.m_moveNow = true;
		return true;
	}

	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		// Call the base class
		if(!base.OnDrag(p_gesture, p_owner)){ return false; }
		
		return true;
	}
	
	public override bool HandleGamepadInput(Game p_owner)
	{
		// Flags
		if(!base.HandleGamepadInput(p_owner)){ return false; }
		
		// Collect some values from the joystick
		float x = 0.0f;
		float y = 0.0f;
		
		x = Controller.GetAxis(Controller.RightStickHoriz, false);
		y = Controller.GetAxis(Controller.RightStickVic, false);
		
		if(x == 0 && y == 0)
		{
			x = Controller.GetAxis(Controller.LeftStickHoriz, false);
			y = Controller.GetAxis(Controller.LeftStickVic, false);
		}
		
		if(x != 0 || y != 0)
		{
			Vector3 pos = new Vector3(x, 0, y);
			pos = pos.normalized * p_owner.m_cursorSpeed * Time.deltaTime;
			p_owner.m_cursor.transform.position += pos;
			
			int tileLayer = 1 << LayerMask.NameToLayer("tile");
			RaycastHit hit;
			Ray ray = new Ray(Camera.main.transform.position, p_owner.m_cursor.transform.position - Camera.main.transform.position);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, tileLayer))
			{
				TileNode hitNode = hit.collider.gameObject.GetComponent<TileNode>();
				if(p_owner.TileInCursor != hitNode)
				{				
					p_owner.SelectTile(hitNode, false);
					p_owner.m_gameCamera.MoveToTile(hitNode, false);
				}
			}
			else
			{
				p_owner.m_cursor.transform.position = p_owner.selectionMarker.transform.position;
			}
		}
		
		// Button events
		if(Controller.IsButtonDown(Controller.A, false))
		{
			TileNode tappedNode = p_owner.TileInCursor;	
			// With the gamepad only a land unit is looked up, so a building under the cursor is
			// not taken as a partner.
			Unit newUnit = tappedNode.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
			
			if(tappedNode.IsVisible && newUnit && newUnit.Team == p_owner.CurrentPlayer.Team)
			{	
				Game.Instance.InGameUI.m_infoPanel.UpdateInfo();
				Game.Instance.MergeUnit(newUnit, MergingUnit);
				if(!newUnit.IsTurnComplete)
				{
					p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
				}
				else
				{
					p_owner.ChangeControllerState(SelectingUnit.Instance);
				}
			}
			else
			{
				// Anything but a valid partner undoes through ActionPromptUndo, as B does.
				p_owner.ActionPromptUndo();
				p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
			}
		}
		else if(Controller.IsButtonDown(Controller.B, false))
		{
			p_owner.ActionPromptUndo();
			p_owner.ChangeControllerState(ShowingMoveTiles.Instance);
		}
		else
		{
			// Shoulder buttons
			float speed = 1f;
			float zoomin = 0.0f;
			float zoomout = 0.0f;
			zoomin = Controller.GetAxis(Controller.RT, false);
			zoomout = Controller.GetAxis(Controller.LT, false);
			
			// Update the cursor based on the stick values
			if(zoomin > 0){
				p_owner.m_gameCamera.targetSize -= zoomin * speed;
			}
			
			if(zoomout > 0){
				p_owner.m_gameCamera.targetSize += zoomout * speed;
			}
		}
		return true;
	}
	
	public static ShowingMergeTiles Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingMergeTiles();
			}
			return m_instance;
		}
	}
}


/// <summary>
/// Shows attack and defence details before a fight and waits for the player to confirm or cancel.
/// </summary>
public class ShowingBattlePrompt : ControllerState
{
	private static ShowingBattlePrompt m_instance;		
	private ShowingBattlePrompt(){}
	
	/// <summary>
	/// Closes the menu and info panels so only the battle prompt is shown. The defender is chosen
	/// the same way as in ShowingBattleScene.
	/// </summary>
	public override void OnEnter(Game p_owner)
	{
		// Call the base class
		base.OnEnter(p_owner);
		
		// Fix to close infopanel and menuPanel
		p_owner.InGameUI.m_menuPanel.Close();
		p_owner.InGameUI.m_infoPanel.Close();
		
		// Perform setup
		Unit defenseUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		if(defenseUnit == null)
			defenseUnit = p_owner.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Unit;
		p_owner.InGameUI.m_battlePrompt.updateBattleInfo(p_owner.SelectedTroop, defenseUnit);
		p_owner.InGameUI.m_battlePrompt.Open();
	}
	
	public override void OnExit(Game p_owner)
	{
		// Call the base class
		base.OnExit(p_owner);
		
		// Closing the prompt here hides it on any change of state, whether fight or cancel.
		p_owner.InGameUI.m_battlePrompt.Close();
	}
	
	public static ShowingBattlePrompt Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ShowingBattlePrompt();
			}
			return m_instance;
		}
	}
	
	/// <summary>
	/// Taps are swallowed; the prompt's own buttons handle touch.
	/// </summary>
	public override bool OnTap(TapGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	public override bool OnDrag(DragGesture p_gesture, Game p_owner)
	{
		return true;
	}
	
	/// <summary>
	/// The base handler is not called. A and B go straight to BattlePromptFight and
	/// BattlePromptCancel, which decide the next state.
	/// </summary>
	public override bool HandleGamepadInput(Game p_owner)
	{
		if(Controller.IsButtonDown(Controller.A, false))
		{
			p_owner.BattlePromptFight();
		}
		else if(Controller.IsButtonDown(Controller.B, false))
		{
			p_owner.BattlePromptCancel();
		}
		return true;
	}
		
}

/*
 * Runs a two-sided, turn-based strategy match on a tile map. It keeps the sides in Players,
 * indexed by team: 1 and 2 are the playing sides, and Players[0] is what the neutral searches
 * scan. Tap, drag, pinch and gamepad input go to whichever ControllerState is current. Awake binds
 * scene objects and the static Instance, Start turns input on, and the first campaign Update
 * places premade units and starts team 1's turn. DoBattle hands a fight to BattleObject, and
 * OnBattleComplete removes the dead, saves and checks for a loser. saveAction writes the match
 * into SaveSystem and a JSON preference, which loadSavedGame reads back by respawning units.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// These components must be present because OnEnable and OnDisable fetch each recognizer with
/// GetComponent and subscribe to it without a null check.
/// </summary>
[RequireComponent(typeof(DragRecognizer))]
[RequireComponent(typeof(TapRecognizer))]
[RequireComponent(typeof(ScreenRaycaster))]
[RequireComponent(typeof(PinchRecognizer))]
public class Game : TMNController
{
	public const string Version = "0400";
	/// <summary>
	/// Awake looks this up through the scene object named "LevelTheme". DoBattle enables its grass
	/// and OnBattleComplete disables it again.
	/// </summary>
	public LevelTheme leveltheme;
	/// <summary>
	/// Awake picks this among the scene's WeatherControllers. It can stay null, so every use of it
	/// is guarded.
	/// </summary>
	public WeatherController m_weather;
	public static bool IsFullVersion{get;set;}

	/// <summary>
	/// Init lasts until the one-time setup in Update or a call to StateToRunning. After that the
	/// value is Running.
	/// </summary>
	private enum State : byte
	{
		Init = 0,
		Running,
		DontRun,
	}
	
	public UIRoot UI = null;
	public InGameUI InGameUI = null;
	public CommandQueue Commands = null;
	public CameraMove camMover = null;
	public SelectionIndicator selectionMarker = null;
	
	/// <summary>
	/// When false, a finished move refills the troop's MovesLeft to CurMaxMove, and a finished
	/// attack reselects the unit through OnNaviUnitClick.
	/// </summary>
	public bool useTurns = false;
	/// <summary>
	/// Read from the "S.ShowBattle" preference in Update. When true, DoBattle plays a short shake
	/// on the map instead of opening the battle UI.
	/// </summary>
	public bool skipBattles = false;
	public bool useWinterTerrain = false;
	public bool isCorrectlyClosed = false;
	
	public delegate bool OnKeyDelegate(KeyCode key);
	
	/// <summary>
	/// Indexed by team number. Awake reads Players[1], and the save code reads Players[1] and
	/// Players[2], so the array needs at least three entries. Loops that build health bars and
	/// banners start at 1, which skips index 0.
	/// </summary>
	public BattlePlayer[] Players = null;
	
	public GameObject UnitMoveEventPrefab = null;
	/// <summary>
	/// Destroyed and cleared when a unit reports MoveComplete.
	/// </summary>
	private GameObject mUnitMoveEventObject = null;
	
	public BattleScene BattleObject = null;
	
	public AudioClip[] Tracks = null;
	public AudioSource BattleMusic = null;
	public AudioSource ExtraMusic = null;
	public AudioSource Clanging = null;

	public AudioSource SoundSource = null;
	public Soundbank soundbank = null;
	public AudioClip[] battleClips = null;
	public AudioClip techOpen = null;
	
	public int numberOfSawmills = 0;
	
	/// <summary>
	/// Set by DoBattle when a cavalry sound is scheduled and cleared by FixedUpdate once
	/// BattleObject reports it has finished charging.
	/// </summary>
	private bool m_isHorseStepsPlaying = false;
	
	private float MaxVolume = 1.0f;
	
	public AchievementManager achievementManager = null;
	
	/// <summary>
	/// Backing field for allowInput, which also copies the value to camMover.
	/// </summary>
	private bool mAllowInput = true;
	
	/// <summary>
	/// The input state that receives every tap, drag, pinch, gamepad and per-frame update. It is
	/// replaced only through ChangeControllerState.
	/// </summary>
	protected ControllerState m_controllerState = null;
	
	/// <summary>
	/// Raised by the static IsPaused setter through Instance when the game pauses or resumes.
	/// </summary>
	public VoidDelegate OnPaused;
	public VoidDelegate OnUnPaused;
	
	private State state;
	
	/// <summary>
	/// Calls OnExit on the old state before OnEnter on the new one, so a state can undo its
	/// highlights before the next state draws its own. p_newController must not be null, because
	/// OnEnter is called on it without a check. A null current state is tolerated, which covers the
	/// first call from OnEnable.
	/// </summary>
	public void ChangeControllerState(ControllerState p_newController)
	{
		if (m_controllerState != null) {
			m_controllerState.OnExit(this);
		}
		m_controllerState = p_newController;
		m_controllerState.OnEnter(this);
	}
	
	public ControllerState GetControllerState()
	{
		return m_controllerState;
	}
	
	/// <summary>
	/// Each gesture handler forwards the gesture and this Game to the current state and drops the
	/// gesture when no state is set.
	/// </summary>
	protected virtual void OnTap(TapGesture p_gesture)
	{
		if (m_controllerState != null) {
			m_controllerState.OnTap(p_gesture,this);
		}
	}
	
	protected virtual void OnDrag(DragGesture p_gesture)
	{
		if (m_controllerState != null) {
			m_controllerState.OnDrag(p_gesture,this);
		}
	}
	
	protected virtual void OnPinch(PinchGesture p_gesture)
	{
		if (m_controllerState != null) {
			m_controllerState.OnPinch(p_gesture,this);
		}
	}
	
	/// <summary>
	/// Resets input to SelectingUnit every time the component is enabled, then subscribes the three
	/// gesture handlers. OnDisable removes the same handlers, so repeated enable and disable cycles
	/// do not stack subscriptions.
	/// </summary>
	private void OnEnable()
	{
		ChangeControllerState(SelectingUnit.Instance);
		
		TapRecognizer tap = GetComponent<TapRecognizer>();
		tap.OnGesture += OnTap;
		
		DragRecognizer drag = GetComponent<DragRecognizer>();
		drag.OnGesture += OnDrag;

		PinchRecognizer pinch = GetComponent<PinchRecognizer>();
		pinch.OnGesture += OnPinch;
	}
	
	/// <summary>
	/// Must mirror OnEnable exactly, so that a disabled Game receives no gesture callbacks.
	/// </summary>
	private void OnDisable()
	{
		TapRecognizer tap = GetComponent<TapRecognizer>();
		tap.OnGesture -= OnTap;
		
		DragRecognizer drag = GetComponent<DragRecognizer>();
		drag.OnGesture -= OnDrag;

		PinchRecognizer pinch = GetComponent<PinchRecognizer>();
		pinch.OnGesture -= OnPinch;
	}
	
	/// <summary>
	/// Returns false when a UICamera raycast from the screen position hits something and true when
	/// it hits nothing. Start installs it as FingerGestures' GlobalTouchFilter, so whether a touch
	/// passes depends on whether it lands on a UI collider. fingerIndex is not used.
	/// </summary>
	private bool IsUITouched(int fingerIndex, Vector2 position)
	{
		RaycastHit info = new RaycastHit();
		if (UICamera.Raycast(position, ref info))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Coroutine that enables or disables p_audioSource after p_delay seconds of scaled time.
	/// </summary>
	public IEnumerator SetAudioSourceEnabled(AudioSource p_audioSource, bool p_bIsEnabled, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		p_audioSource.enabled = p_bIsEnabled;
	}

	/// <summary>
	/// The setup block runs on the first Update of a campaign match and moves state to Running so
	/// it runs once. In other game types state stays Init here, and another caller must use
	/// StateToRunning. After the check, the current controller state gets its per-frame update.
	/// </summary>
	public virtual void Update()
	{
		if(state == State.Init && Statics.GetGameType() == GameType.Campaign)
		{
			// Premade units have to be registered with their players before InitHealthBars and
			// InitBanners iterate AllUnits. Otherwise those units would get no bar or banner.
			DetectPremadeUnits();
			InitHealthBars();
			InitBanners();
			
			// The preference defaults to 1, which leaves skipBattles false. A stored 0 turns
			// battle scenes off.
			skipBattles = !Convert.ToBoolean(PlayerPrefs.GetInt("S.ShowBattle", 1));
			onBuildAutoZoom = Convert.ToBoolean(PlayerPrefs.GetInt("S.BuildAutoZoom", 1));
			
			// The turn starts before CenterOnUnit so that selection and the camera land on the new
			// current player's units.
			CurrentPlayer.StartTurn();
			CenterOnUnit();
			
			InGameUI.m_topPanel.UpdateAll();
			
			state = State.Running;
		}

		if (m_controllerState != null) {
			m_controllerState.Update(this);
		}
	}
	
	/// <summary>
	/// Forwards gamepad handling to the current controller state, if there is one.
	/// </summary>
	protected virtual void HandleGamepadInput()
	{
		if (m_controllerState != null) {
			m_controllerState.HandleGamepadInput(this);
		}
	}
	
	// ............................................................ Properties
	// ........................................... Static
	private static bool m_isPaused = false;
	/// <summary>
	/// A static flag with side effects. true sets Time.timeScale to 0, which also stalls
	/// WaitForSeconds coroutines, and false sets it back to 1. The setter calls the handlers
	/// through Instance, so Awake must have run first.
	/// </summary>
	public static bool IsPaused
	{
		get { return m_isPaused; }
		set
		{
			m_isPaused = value;
			
			if(value) {
				Time.timeScale = 0;
				if(Instance.OnPaused != null) {
					Instance.OnPaused();
				}
				
			}else{
				Time.timeScale = 1.0f;
				
				if(Instance.OnUnPaused != null) {
					Instance.OnUnPaused();
				}
			}
		}
	}
	
	// ........................................... Instance
	
	
	private Unit _SelectedUnit = null;
	private Troop _SelectedTroop = null;
	private Building _SelectedBuilding = null;
	
	/// <summary>
	/// The setter caches the typed casts, so SelectedTroop is null unless the unit is a Troop and
	/// SelectedBuilding is null unless it is a Building. This is a separate field from
	/// SelectedUnitDeprecated, and setting one does not change the other.
	/// </summary>
	public Unit SelectedUnit
	{
		get { return _SelectedUnit; }
		set { _SelectedUnit = value; _SelectedTroop = value as Troop; _SelectedBuilding = value as Building; }
	}
	public Troop SelectedTroop { get { return _SelectedTroop; } }
	public Building SelectedBuilding { get { return _SelectedBuilding; } }
	
	/// <summary>
	/// Also copies the value to camMover when one is assigned, so camera dragging is locked
	/// together with game input.
	/// </summary>
	public bool allowInput
	{
		get { return mAllowInput; }
		set
		{
			mAllowInput = value;
			if(camMover)camMover.allowInput = value;
		}
	}

	public bool hideSelectorOnMove = true;
	public bool hideMarkersOnMove = true;
	public bool onBuildAutoZoom = true;
	public float initialUnitScale = 0.55f;

	/// <summary>
	/// 1 or 2. endTurnAfterDelay swaps it and keeps CurrentPlayer equal to Players[CurrentTeam].
	/// </summary>
	public int CurrentTeam { get; protected set; }
	public BattlePlayer CurrentPlayer { get; protected set; }
	public TileNode TileInCursor { get; set; }


	/// <summary>
	/// True between DoBattle and OnBattleComplete. SelectTile will not open the info and menu
	/// panels while it is set, and MusicSettingToggled adjusts battle audio instead.
	/// </summary>
	public bool IsBattling { get; protected set; }
	/// <summary>
	/// Set at the start of endTurnAfterDelay. In that coroutine it is cleared again only on the
	/// branch where the new current player is local.
	/// </summary>
	public bool IsEndingTurn { get; protected set; }
	public int NumTurns { get; set; }

	public GameObject m_cursor = null;
	public float m_cursorSpeed = 15;

	public GameCamera m_gameCamera = null;

	public bool m_isZoomingEnabled = true;

	
	/// <summary>
	/// Set when a local player's unit reports MoveComplete. Nothing in the shown code resets it.
	/// </summary>
	public bool m_isUnitDoneMoving = false;
	public Camera m_mainCamera;
	public Camera m_uiCamera;
	public Transform m_healthBarsParent;
	public Transform m_bannersParent;

	protected override void OnClearNaviUnitSelection(GameObject clickedAnotherUnit)
	{
	}
	
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------

	[HideInInspector] public bool m_bGameIsDone = false;

	
	// ............................................................ Singleton
	public static Game Instance { get; private set; }
	
	/// <summary>
	/// Binds scene references and puts the match into Init with input locked. It sets the
	/// singleton, team 1 as current player and the back-button handler before Start runs.
	/// </summary>
	public virtual void Awake()
	{
		leveltheme = GameObject.Find("LevelTheme").GetComponent<LevelTheme>();
		
		WeatherController[] weatherControllers = Component.FindObjectsOfType (typeof (WeatherController)) as WeatherController[];

		// Accepts only a controller whose battleRain, battleRain2 and battleSnow are all set. If
		// several qualify, the last one found wins.
		foreach(WeatherController weatherController in weatherControllers)
		{
			if(weatherController.battleRain != null && weatherController.battleRain2 != null && weatherController.battleSnow != null)
			{
				m_weather = weatherController;
			}
		}
		
		// Assigned before anything below can call into code that reads Game.Instance.
		Instance = this;
		
		Statics.prevControllerCount = -1;
		
		if(InGameUI == null)
		{
			InGameUI = (InGameUI)GameObject.FindObjectOfType(typeof(InGameUI));
		}
		
		if(BattleObject == null)
		{
			BattleObject = (BattleScene)GameObject.FindObjectOfType(typeof(BattleScene));
		}
		
		RenderSettings.fog = false;
			
		// Input stays locked through Awake and is unlocked in Start.
		allowInput = false;
		state = State.Init;

		CurrentTeam = 1;
		// Team 1 always starts, and Players needs an entry at index 1.
		CurrentPlayer = Players[CurrentTeam];
		
		Profile.currMatchIndex = 1;
		
		// Registers the overridable OnBackButtonPressed as the first back-button handler.
		mBackButtonHandlers.Add(OnBackButtonPressed);
		
		StrategyAudioManager.Instance.StartInstance();
		// InvokeRepeating finds the method by its name string, so renaming GarbageCollect silently
		// stops the periodic collection. It first runs 10 seconds after Awake and then every 10
		// seconds.
		InvokeRepeating("GarbageCollect", 10, 10);
		
		numberOfSawmills = 0;
		
	}
	
	private void GarbageCollect()
	{
		GC.Collect();
	}

	/// <summary>
	/// Unlocks input, applies the music setting and runs the base Start. It then installs the touch
	/// filter and shows map border tiles. The top panel refresh here runs before the campaign setup
	/// in Update.
	/// </summary>
	public override void Start()
	{
		allowInput = true;
		MusicSettingToggled();
		base.Start();
		
		InGameUI.m_topPanel.UpdateAll();
		
		// With the music preference at 0, ExtraMusic is muted and the strategy music is not
		// started. Otherwise the strategy music plays.
		if(PlayerPrefs.GetInt("S.Music", 1) == 0){ExtraMusic.volume = 0;}
		else{StrategyAudioManager.Instance.Play();}
		
		VoiceOverManager.Instance.loadBank();
		
		FingerGestures.GlobalTouchFilter = IsUITouched;
		
		// Border tiles are shown permanently in white with their colliders disabled, so they are
		// visible but cannot be hit.
		foreach(TileNode node in map.nodes)
		{
			if((node.tileTypeMask & TileNode.TileType.Border) == TileNode.TileType.Border)
			{
				node.Show();
				node.SetColor(Color.white);
				node.EnableCollider(false);
			}
		}
		
		// Reports how many controllers were detected when the match started.
		Analytics.Instance.LogEvent(new EventHitBuilder()
			.SetEventCategory("Controller")
			.SetEventAction("Detected")
			.SetEventValue(Controller.ControllerCount()));
	}
	
	/// <summary>
	/// Together with StateToRunning, this lets other code check for and leave Init, which Update
	/// itself leaves only in campaign games.
	/// </summary>
	public bool IsStateInit()
	{
		return state == State.Init;
	}
	
	public void StateToRunning()
	{
		state = State.Running;
	}

	/// <summary>
	/// Picks a unit and points the camera and cursor at it. An explicit unit is used as given.
	/// Otherwise the first Hero among CurrentPlayer's troops is chosen, then the first troop, then
	/// the first of AllUnits, and with none of these the selection is cleared and nothing moves.
	/// </summary>
	public void CenterOnUnit(Unit unit = null )
	{
		if( unit != null )
		{
			SelectedUnitDeprecated = unit;
		}
		else
		{
			if( CurrentPlayer.Troops.Count > 0 )
			{
				SelectedUnitDeprecated = CurrentPlayer.Troops[0];
				foreach( Troop t in CurrentPlayer.Troops )
				{
					if(t.Type == UnitType.Hero)
					{
						SelectedUnitDeprecated = t;
						break;
					}
				}
			}
			else if( CurrentPlayer.AllUnits.Count > 0 )
			{
				SelectedUnitDeprecated = CurrentPlayer.AllUnits[0];
			}
			else
			{
				SelectedUnitDeprecated = null;
			}
		}
		
		if( SelectedUnitDeprecated )
		{
			m_gameCamera.FollowObject(SelectedUnitDeprecated.transform);
			SelectTile(SelectedUnitDeprecated.node, true);
		}
	}
	
	/// <summary>
	/// Registers every NaviUnit already placed in the scene. Each one is snapped onto the tile
	/// under it, given the initial scale, linked to that tile, added to its team's player and
	/// initialised with OnUnitEvent. A unit with no tile found is left out and only logged.
	/// </summary>
	protected virtual void DetectPremadeUnits()
	{
		NaviUnit[] premadeUnits = GameObject.FindObjectsOfType(typeof(NaviUnit)) as NaviUnit[];
		for( int i = 0; i < premadeUnits.Length; i++ )
		{
			NaviUnit unit = premadeUnits[ i ];
			
			Vector3 pos = unit.transform.position;
			
			TileNode tile = map.GetTileAtPos( pos, 10.0f );
			
			if( tile )
			{
				// Only x and z come from the tile, so the unit keeps its authored height.
				pos.x = tile.transform.position.x;
				pos.z = tile.transform.position.z;
				
				unit.transform.position = pos;
				unit.transform.localScale = new Vector3(initialUnitScale,initialUnitScale,initialUnitScale);
				unit.LinkWith( tile );
				// unit.Team is used directly as an index into Players, so premade units must carry
				// a team that exists there.
				Players[unit.Team].AddUnit( unit as Unit );
				unit.Init( OnUnitEvent );
			}
			else
			{
				Debug.LogWarning("Node not found!");
			}
		}
	}
	
	/// <summary>
	/// Loads the prefab from Resources at "Units/" plus the enum name, so UnitType.Knight loads
	/// "Units/Knight". It returns null with an error log when no tile lies at the position.
	/// </summary>
	public Unit SpawnUnit( BattlePlayer owner, UnitType unitType, Vector3 position )
	{
		TileNode tile = map.GetTileAtPos(position, 0.0f );
		
		if( tile == null )
		{
			Debug.LogError("- Node not found!");
			return null;
		}
			
		Unit prefab = (Unit)Resources.Load("Units/"+unitType.ToString(), typeof(Unit));
		return SpawnUnit(owner,prefab,tile);
	}
	
	/// <summary>
	/// Turns the object off and on again after 0.1 seconds. The null check covers a unit destroyed
	/// during the wait.
	/// </summary>
	public IEnumerator RefreshUnit(GameObject p_gameObject)
	{
		yield return new WaitForSeconds(0.1f);
		
		if(p_gameObject != null)
		{
			p_gameObject.SetActive(false);
			p_gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Spawns the prefab on moveFrom when given, otherwise on tile. It registers the unit with its
	/// owner and gives it a health bar and banner, which RemoveUnit and MergeUnit later destroy.
	/// With moveFrom set, the unit then walks to tile. Its scale follows the current camera size.
	/// </summary>
	public Unit SpawnUnit( BattlePlayer owner, Unit prefab, TileNode tile, TileNode moveFrom = null)
	{
		TileNode spawnTile = (moveFrom == null) ? tile : moveFrom;
		Unit unit = NaviUnit.Spawn(prefab.gameObject, spawnTile) as Unit;
		owner.AddUnit( unit );
		unit.Init( OnUnitEvent );
		StartCoroutine(RefreshUnit(unit.gameObject));
		InitHealthBar(owner,unit);
		InitBanner(owner,unit);

		if( moveFrom != null )
		{
			// A large move budget, so the walk from moveFrom to tile is not limited by the unit's
			// own movement points.
			int moves = 999;
			unit.MoveTo(map, unit.node, tile, ref moves,false);
		}
		
		scaleUnitIndependent(unit);
		
		return unit;
	}
	
	/// <summary>
	/// Kills and removes the building, then refunds 75% of its cost rounded down. WoodCost 30 gives
	/// back 22. ActionPromptShowSalvage shows the same formula, so the two must change together.
	/// </summary>
	public void SalvageBuilding( Building building )
	{
		building.OnDeath();
		RemoveUnit(building); //destroy building
		
		//increase resources with 75 percent of the building price
		Instance.CurrentPlayer.Wood += Mathf.FloorToInt(building.WoodCost * 0.75f);
		Instance.CurrentPlayer.Gold += Mathf.FloorToInt(building.GoldCost * 0.75f);
		ActionPromptDone(); // all has to lose all move orders and turn back to Selecting Unit state
		
		// In online games the message is sent only when the local player performed the salvage.
		// This keeps a received salvage from being echoed back.
		if(Statics.GetGameType() == GameType.ONLINE && OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe)
		{
			OnlineMultiplayerGame.Instance.SendSalvageMessage(building.node.idx);
		}
	}
	
	/// <summary>
	/// Adds unitToMerge's health to target, capped at target's MaxHealth. It then takes the merged
	/// troop's supply off its player and destroys the merged unit with its health bar and banner.
	/// Finally it sends an online message and refreshes the info panel.
	/// </summary>
	public void MergeUnit( Unit target, Unit unitToMerge )
	{
		//Increase health of target with unitToMerge health and destroy unitToMerge
		target.Health += unitToMerge.Health;
		// For example, 60 + 50 with MaxHealth 100 gives 100, and the extra 10 is lost.
		if(target.Health > target.MaxHealth)target.Health = target.MaxHealth;
		target.HealthBar.UpdateHealthBar();
		
		if( SelectedUnitDeprecated == unitToMerge ) SelectedUnitDeprecated = null;
		
		Troop t = unitToMerge as Troop;
		if(t)
		{
			BattlePlayer  player = Players[unitToMerge.Team];
			// Only troops carry Supply, so buildings merge without touching the food count.
			player.Supply -= t.Supply;
			
			InGameUI.m_topPanel.UpdateFood();
		}

		Players[unitToMerge.Team].RemoveUnit( unitToMerge );
		
		// The online message below still reads unitToMerge.node after the Destroy calls. Unity
		// destroys objects at the end of the frame, so the node reference is still readable here.
		if(unitToMerge)
		{
			unitToMerge.node.units.Remove(unitToMerge);
			Destroy(unitToMerge.HealthBar.gameObject);
			Destroy(unitToMerge.Banner.gameObject);
			Destroy(unitToMerge.gameObject);
		}
		
		if(Statics.GetGameType() == GameType.ONLINE && OnlineMultiplayerGame.Instance.CurrentPlayer.IsMe)
		{
			OnlineMultiplayerGame.Instance.SendMergeMessage(target.node.idx,unitToMerge.node.idx);
		}
		InGameUI.m_infoPanel.UpdateInfo();
	}
	
	/// <summary>
	/// Drops the unit from selection and from its player. With destroy set, it also unlinks the
	/// unit from its tile and destroys its health bar and banner. A troop with death animations
	/// plays one at random and is destroyed later by MapUnitDeathAnimator. Any other unit's object
	/// is destroyed at once.
	/// </summary>
	public void RemoveUnit( Unit unit, bool destroy = true )
	{
		if( SelectedUnitDeprecated == unit ) SelectedUnitDeprecated = null;
		
		Troop t = unit as Troop;
		if(t)
		{
			InGameUI.m_topPanel.UpdateFood();
		}

		Players[unit.Team].RemoveUnit( unit );
		if(destroy && unit)
		{
		unit.node.units.Remove(unit);
		Destroy(unit.HealthBar.gameObject);
		Destroy(unit.Banner.gameObject);
		Troop troop = unit as Troop;
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
		// can be picked.
		if(troop && troop.DeathAnim.Count != 0)
		{
			Destroy(troop.Banner);
			AnimationClip currentDieState = troop.DeathAnim[UnityEngine.Random.Range(0,troop.DeathAnim.Count)];
			foreach(Animation animationObj in troop.AnimatedObjects)
			{
				animationObj.CrossFade(currentDieState.name,0.1f);
			}
			MapUnitDeathAnimator deathAnimator = unit.gameObject.AddComponent<MapUnitDeathAnimator>();
			deathAnimator.m_deathDelay = currentDieState.length + 1;//wait to die until the animation is complete, and a little time passed
		}
		else
		{
			Destroy(unit.gameObject);
		}
		}
	}
	
	/// <summary>
	/// Same bookkeeping as RemoveUnit without the troop food refresh or the death animation. The
	/// game object is destroyed at once, which loadUnits relies on when clearing the board.
	/// </summary>
	public void RemoveUnitWithOutAnimation( Unit unit, bool destroy = true )
	{
		if( SelectedUnitDeprecated == unit ) SelectedUnitDeprecated = null;
		
		Players[unit.Team].RemoveUnit( unit );
		if(destroy && unit)
		{
		unit.node.units.Remove(unit);
		Destroy(unit.HealthBar.gameObject);
		Destroy(unit.Banner.gameObject);
		Destroy(unit.gameObject);
		}
	}
	
	/// <summary>
	/// Starts at team 1, so units of Players[0] get no health bar.
	/// </summary>
	protected void InitHealthBars()
	{
		for( int i = 1; i < Players.Length; i++ )
		{
			for( int u = 0; u < Players[i].AllUnits.Count; u++ )
			{
				InitHealthBar(Players[i],Players[i].AllUnits[u]);
			}
		}
	}
	
	/// <summary>
	/// Creates a health bar that follows p_unit on screen by mapping from the main camera to the UI
	/// camera, and stores it on the unit. The owner's HealthBarType is rewritten on every call:
	/// "hp_bar_1" for the local side, "hp_bar_2" otherwise.
	/// </summary>
	private void InitHealthBar(BattlePlayer p_owner ,Unit p_unit)
	{
		GameObject healthBarObject = Instantiate(Resources.Load("Health Bars/HealthBar")) as GameObject;
		// Created almost invisibly small, before it is parented under m_healthBarsParent. DoBattle
		// and OnBattleComplete hide and show all bars through that parent.
		healthBarObject.transform.localScale = Vector3.one * 0.0001f;
		healthBarObject.transform.parent = m_healthBarsParent;
		HPFollowTarget follow = healthBarObject.GetComponent<HPFollowTarget>();
		follow.target = p_unit.transform;
		follow.gameCamera = m_mainCamera;
		follow.uiCamera = m_uiCamera;
		if(p_owner.IsMe)
		{
			p_owner.HealthBarType = "hp_bar_1";
		}
		else
		{
			p_owner.HealthBarType = "hp_bar_2";
		}
				
		HealthBar hBar = healthBarObject.GetComponent<HealthBar>();
		hBar.Init(p_owner.HealthBarType);
		
		p_unit.HealthBar = hBar;
	}
	
	/// <summary>
	/// Like InitHealthBars, this starts at team 1.
	/// </summary>
	protected void InitBanners()
	{
		for( int i = 1; i < Players.Length; i++ )
		{
			for( int u = 0; u < Players[i].AllUnits.Count; u++ )
			{
				InitBanner(Players[i],Players[i].AllUnits[u]);
			}
		}
	}
	
	/// <summary>
	/// Picks the banner prefab path, instantiates it under m_bannersParent and makes it follow
	/// p_unit. In campaign games, or when the two factions differ, the owner's faction banner is
	/// used. When both sides have the same faction outside the campaign, team 1 gets Banner_P1 and
	/// any other team Banner_P2.
	/// </summary>
	private void InitBanner(BattlePlayer p_owner,Unit p_unit)
	{
		bool oldBanners = true;
		
		//for player vs player online i don't want faction colored banners
		if(Statics.GetGameType() != GameType.Campaign && MultiplayerMode.m_myFaction == MultiplayerMode.m_enemyFaction)
		{
			oldBanners = false;
		}
		
		string bannerPath;
		if(oldBanners)
		{
			// For example, an England owner loads "BannersNew/Banner_England_old". An unlisted
			// faction falls back to the France banner.
			switch(p_owner.Faction)
			{
			case Faction.France:
				bannerPath = "BannersNew/Banner_France_old";
				break;
			case Faction.England:
				bannerPath = "BannersNew/Banner_England_old";
				break;
			case Faction.Spain:
				bannerPath = "BannersNew/Banner_Spain_old";
				break;
			case Faction.Hapsburgs:
				bannerPath = "BannersNew/Banner_Hapsburgs_old";
				break;
			default:
				bannerPath = "BannersNew/Banner_France_old";
				break;
			}
		}
		else // en emenly vs player faction are the same (for this case: purple vs yellow)
		{
			if(p_owner.Team == 1)
			{
				bannerPath = "BannersNew/Banner_P1";
			}
			else
			{
				bannerPath = "BannersNew/Banner_P2";
			}
		}
		
		GameObject bannerObject = Instantiate(Resources.Load(bannerPath)) as GameObject;
		bannerObject.transform.parent = m_bannersParent;
		BannerFollowTarget follow = bannerObject.GetComponent<BannerFollowTarget>();
		follow.target = p_unit.transform;
		follow.gameCamera = m_mainCamera;
		follow.uiCamera = m_uiCamera;
				
		Banner banner = bannerObject.GetComponent<Banner>();
		banner.Init();
		
		p_unit.Banner = banner;
	}

	/// <summary>
	/// Setting a unit calls its OnSelected and records its game object. Setting null clears only
	/// mSelectedUnit, so mSelectedGameObject keeps the last selected object.
	/// </summary>
	public Unit SelectedUnitDeprecated
	{
		get { return mSelectedUnit; }
		set
		{
			if( value != null )
			{
				value.OnSelected();
				mSelectedGameObject = value.gameObject;
				mSelectedUnit = value;
			}
			else
			{
				mSelectedUnit = null;
			}
		}
	}

	protected TileNode mSelectedTile;
	protected Unit mSelectedUnit;
	
	/// <summary>
	/// Origin tile of the last successful MoveTroop. OnUnitEvent checks it when markers are not
	/// hidden on move.
	/// </summary>
	private TileNode prevNode = null;
	
	public override void OnClick()
	{
	}

	/// <summary>
	/// Stops the horse-step sound once BattleObject reports it has finished charging. Both flags
	/// are reset so the stop happens once per charge.
	/// </summary>
	private void FixedUpdate()
	{
		if(BattleObject.m_doneCharging && m_isHorseStepsPlaying)
		{
			m_isHorseStepsPlaying = false;
			BattleObject.m_doneCharging = false;
			ExtraMusic.Stop();
		}
	}
	
	//.........................................................................
	// Back Button
	public delegate void VoidDelegate();
	
	/// <summary>
	/// Handlers are added and removed by delegate equality, so removing requires the same method
	/// and target that was added.
	/// </summary>
	public List<VoidDelegate> mBackButtonHandlers = new List<VoidDelegate>();
	public virtual void AddBackButtonHandler( VoidDelegate callback ) 
	{
		mBackButtonHandlers.Add( callback );
	}
	public virtual void RemoveBackButtonHandler( VoidDelegate callback ) 
	{
		mBackButtonHandlers.Remove( callback );
	}
	
	protected virtual void OnBackButtonPressed()
	{
	}
	
	//.........................................................................
	// NEW
	//.........................................................................
	
	public virtual void DoBattle( Troop attacker, Unit victim )
	{
		// Sets up and starts a battle between attacker and victim. It records the troop type for
		// the AI, counts a survived battle for both units and ends the attacker's turn. It then
		// either shakes the two units on the map or opens the battle UI, sets up the music, sounds
		// and voice lines, and passes the fight to BattleObject with OnBattleComplete as the
		// callback.
		if(m_weather != null)
		{
			m_weather.ActiveBattleParticles();
		}

		if(leveltheme != null)
		{
			leveltheme.EnableGrass();
		}

		// When the AI attacks, its own troop type is recorded. Otherwise the victim's type is
		// recorded, but only when the victim is a Troop. None, Hermandad and PeasantSpecial are
		// never recorded.
		if((attacker.Owner as AIPlayer) != null)
		{
			if(attacker.Type !=  UnitType.None && attacker.Type != UnitType.Hermandad && attacker.Type !=  UnitType.PeasantSpecial)
			{
				AIPlayer.lastTroopInBattleType = attacker.Type;
			}
		}
		else if((victim as Troop) != null)
		{
			if(victim.Type !=  UnitType.None && victim.Type != UnitType.Hermandad && victim.Type !=  UnitType.PeasantSpecial)
			{
				AIPlayer.lastTroopInBattleType = victim.Type;
			}
		}

		
		
		attacker.survivingBattles += 1;
		attacker.CheckVeteranBonus();
		victim.survivingBattles += 1;
		victim.CheckVeteranBonus();
		victim.Banner.UpdateBanner();
		
		// The attacker is spent, whatever the outcome, and turns to face the victim's tile.
		attacker.IsTurnComplete = true;
		attacker.MovesLeft = 0;
		attacker.transform.LookAt(victim.node.transform.position);
		
		if(!skipBattles)
		{
			// Shadow distance is lowered only for the full battle scene. OnBattleComplete sets it
			// to 75 in both modes.
			QualitySettings.shadowDistance = 20;
		}
		
		if(skipBattles)
		{
			// Each step moves both units to an offset from their tile, and then the offset is
			// shrunk by t = 0.02 and mirrored. The offsets run -0.3, then 0.32, then -0.30 on x
			// and z, each 0.06 seconds long. The final tween returns both units to their tile
			// centre at 0.18 seconds.
			float stagger = 0.06f;
			Vector3 pos = new Vector3(-0.3f,0,-0.3f);
			int steps = 3;
			float t = stagger / steps;
			
			for(int i = 0; i < steps; ++i)
			{
				iTween.MoveTo(  attacker.gameObject, iTween.Hash(
					"position", attacker.node.transform.position + pos,
					"delay", stagger * i,
					"time", stagger,
					"easetype", iTween.EaseType.linear
					));
				iTween.MoveTo(  victim.gameObject, iTween.Hash(
					"position", victim.node.transform.position + pos,
					"delay", stagger * i,
					"time", stagger,
					"easetype", iTween.EaseType.linear
					));
				
				pos = new Vector3( pos.x - t, pos.y, pos.z - t );
				pos *= -1;
			}
			
			iTween.MoveTo(  attacker.gameObject, iTween.Hash(
				"position", attacker.node.transform.position,
				"delay", stagger * steps,
				"time", stagger,
				"easetype", iTween.EaseType.linear
				));
			iTween.MoveTo(  victim.gameObject, iTween.Hash(
				"position", victim.node.transform.position,
				"delay", stagger * steps,
				"time", stagger,
				"easetype", iTween.EaseType.linear
				));
		}
		else
		{
			// Map UI, health bars and banners are hidden while the two battle health panels and
			// the skip button are shown. OnBattleComplete reverses each of these.
			InGameUI.m_topPanel.Close();
			InGameUI.m_infoPanel.Close();
			InGameUI.m_menuPanel.Close();
			m_healthBarsParent.gameObject.SetActive(false);
			m_bannersParent.gameObject.SetActive(false);
			InGameUI.m_healthPanel1.m_unit = attacker;
			InGameUI.m_healthPanel2.m_unit = victim;
			InGameUI.m_healthPanel1.Open();
			InGameUI.m_healthPanel2.Open();
			InGameUI.m_skipBattle.Open();
		}
		IsBattling = true;
		
		// Music changes only when the music preference is on. The battle itself starts regardless.
		int sound = PlayerPrefs.GetInt("S.Music", 1);
		if(sound != 0)
		{
			//adjust music
			StrategyAudioManager.Instance.FadeOut(2.0f);
			// && binds tighter than ||, so a machine attacker always gets battleClips[1]. A ranged
			// attacker gets it only against a Building, and every other fight gets battleClips[0].
			if(victim as Building && attacker.IsRanged || attacker.IsMachine)
			{
				BattleMusic.clip = battleClips[1];
			}
			else
			{
				BattleMusic.clip = battleClips[0];
			}
			BattleAudioManager.Instance.FadeIn(2.0f);
			if(attacker.isSiegeUnit)
			{
				BattleAudioManager.Instance.PlaySiege();
			}
			else
			{
				BattleAudioManager.Instance.Play();
			}
			BattleMusic.enabled = true;
			BattleMusic.Play();
			// Fades BattleMusic's volume to 0.5 over 3 seconds.
			iTween.AudioTo(BattleMusic.gameObject, 0.5f, 1.0f, 3);
			
			
			//set music meat combat sounds
			if(!attacker.IsRanged)
			{
				// Horse steps are scheduled only for melee attacks, and only for the listed
				// mounted types and Hero. The attacker and the defender are checked separately, so
				// both can be scheduled.
				if(attacker.Type ==	UnitType.Knight 			||
					attacker.Type == UnitType.LightCavalry 		||
				   	attacker.Type == UnitType.HeavyCavalry		||
					attacker.Type == UnitType.KnightSpecialMercenary||
					attacker.Type == UnitType.KnightSpecialFrance ||
					attacker.Type == UnitType.Hero)
				{
					m_isHorseStepsPlaying = true;
					ExtraMusic.clip = battleClips[2];
					// Stopping by name before starting restarts the delay instead of running two
					// copies. The string must match the coroutine method name.
					StopCoroutine("playCavalrySoundAttacker");
					StartCoroutine("playCavalrySoundAttacker");
				}
				
				//set music meat combat sounds for defender in case it is also a cavalry
				if(victim.Type ==  UnitType.Knight 				||
					victim.Type == UnitType.LightCavalry 		||
				   	victim.Type == UnitType.HeavyCavalry		||
					victim.Type == UnitType.KnightSpecialMercenary||
					victim.Type == UnitType.KnightSpecialFrance ||
					victim.Type == UnitType.Hero)
				{
					m_isHorseStepsPlaying = true;
					ExtraMusic.clip = battleClips[2];
					StopCoroutine("playCavalrySoundDefender");
					StartCoroutine("playCavalrySoundDefender");
				}
			}
			
		}
		
		//setup battle callouts
		if(attacker.ShouldReply)
		{
			// Heroes get a faction voice line picked by a substring of their object name. Other
			// non-peasant troops and peasants take soundbank clips with the flag true and false
			// respectively. A null clip plays nothing.
			AudioClip replyBattle;
			if(!attacker.isPeasant)
			{
				if(attacker.name.Contains("Hero_France"))
				{
					replyBattle = VoiceOverManager.Instance.getFrenchVO(true);
				}
				else if (attacker.name.Contains("Hero_England"))
				{
					replyBattle = VoiceOverManager.Instance.getEnglishVO();
				}
				else if (attacker.name.Contains("Hero_Spain"))
				{
					replyBattle = VoiceOverManager.Instance.getSpanishVO();
				}
				else if (attacker.name.Contains("Hero_Hapsburgs"))
				{
					replyBattle = VoiceOverManager.Instance.getGermanVO();
				}
				else
				{
					replyBattle = soundbank.getSound(true);
				}
			}
			else
			{
				replyBattle = soundbank.getSound(false);
			}
			
			if(replyBattle)	{PlaySound(replyBattle);}
		}
		else if(attacker.isSiegeUnit)
		{
			// A siege attacker that gives no voice reply gets its attack sound, timed by
			// playSiegeSound.
			SoundSource.clip = attacker.AttackSound;
			StopCoroutine("playSiegeSound");
			StartCoroutine("playSiegeSound");
		}
		// Fog stays on for the duration of the battle. OnBattleComplete turns it off.
		RenderSettings.fog = true;
		// BattleObject calls OnBattleComplete when the fight ends, and OnBattleComplete resolves
		// deaths, the UI and saving.
		BattleObject.DoBattle( attacker, victim, OnBattleComplete );
	}
	
	/// <summary>
	/// Fires the siege sound 2.1 seconds before BattleObject's siege fire delay. The coroutine is
	/// started and stopped by name, so the method name must not change.
	/// </summary>
	private IEnumerator playSiegeSound()
	{
		yield return new WaitForSeconds(BattleObject.m_siegeUnitFireDelay-2.1f);

		// The sound preference, normally 0 or 1, is scaled by 0.7, which gives a volume of 0 or
		// 0.7.
		SoundSource.volume = PlayerPrefs.GetInt("S.Sound", 1)*0.7f;
		SoundSource.Stop();
		SoundSource.Play();
	}
	
	/// <summary>
	/// Starts the attacker's horse steps 0.3 seconds after the attacker's freeze time.
	/// </summary>
	private IEnumerator playCavalrySoundAttacker()
	{
		yield return new WaitForSeconds(BattleObject.m_attackerFreezeTime+0.3f);
		
		ExtraMusic.volume = PlayerPrefs.GetInt("S.Sound", 1)*0.7f;
		ExtraMusic.Stop();
		ExtraMusic.Play();
	}
	
	/// <summary>
	/// Uses the same timing base as the attacker version, 4.8 seconds later, so the defender's
	/// horse steps start after the attacker's.
	/// </summary>
	private IEnumerator playCavalrySoundDefender()
	{
		yield return new WaitForSeconds(BattleObject.m_attackerFreezeTime+4.8f);
		
		ExtraMusic.volume = PlayerPrefs.GetInt("S.Sound", 1)*0.7f;
		ExtraMusic.Stop();
		ExtraMusic.Play();
	}
	
	/// <summary>
	/// Plays the clanging clip chosen by p_type at the sound-preference volume and waits 5 seconds.
	/// It then tweens the clip's volume to 0 over 1 second. A clip that is already playing is not
	/// restarted.
	/// </summary>
	public IEnumerator PlayClash(float p_duration, int p_type)
	{
		Clanging.enabled = true;
		
		Clanging.clip = soundbank.m_clangingSounds[p_type];
		Clanging.volume = PlayerPrefs.GetInt("S.Sound", 1);
		if(!Clanging.isPlaying){Clanging.PlayDelayed(0.5f);}
		
		yield return new WaitForSeconds(5.0f);
		TweenVolume.Begin(Clanging.gameObject, 1, 0);
	}
	
	/// <summary>
	/// Enables and restarts sfx after delay seconds.
	/// </summary>
	public IEnumerator playDelayS6(AudioSource sfx, float delay)
	{
		yield return new WaitForSeconds(delay);
		sfx.enabled = true;
		sfx.Stop();
		sfx.Play();
	}
	
	/// <summary>
	/// Resolves the end of a battle. It stops the pending delayed sounds, removes units whose
	/// health reached zero and adds damage effects to a surviving building. It restores the UI and
	/// audio for the normal map, saves campaign and championship games, and checks whether the
	/// match is over.
	/// </summary>
	public virtual void OnBattleComplete( Unit attacker, Unit defender )
	{
		StopCoroutine("playCavalrySoundAttacker");
		StopCoroutine("playCavalrySoundDefender");
		StopCoroutine("playSiegeSound");
		
		IsBattling = false;
		QualitySettings.shadowDistance = 75;
		
		// Health is compared against float.Epsilon, so any health of 0 or below counts as dead.
		if(attacker && attacker.Health <= float.Epsilon)
		{
			RemoveUnit(attacker);
		}
		if(defender)
		{
			if(defender.Health <= float.Epsilon)
			{
				RemoveUnit(defender);
			}
			else if(defender as Building)
			{
				OnBuildingDamage(defender as Building);
			}
		}
		
		if(!skipBattles)
		{
			InGameUI.m_topPanel.Open();
			if(CurrentPlayer.IsMe)
			{
				// Input is unlocked and the action panels reopen only when the local side is on
				// turn. An AI turn keeps input locked.
				allowInput = true;
				InGameUI.m_infoPanel.Open();
				InGameUI.m_menuPanel.Open();
			}
			m_healthBarsParent.gameObject.SetActive(true);
			m_bannersParent.gameObject.SetActive(true);
			InGameUI.m_healthPanel1.Close();
			InGameUI.m_healthPanel2.Close();
			InGameUI.m_skipBattle.Close();
			SoundSource.Stop();
			
		}
		
		BattleMusic.Stop();
		ExtraMusic.Stop();
		SoundSource.Stop();
		
		int sound = PlayerPrefs.GetInt("S.Music", 1);
		if(sound != 0)
		{
			StrategyAudioManager.Instance.FadeIn(3.0f);
			BattleAudioManager.Instance.FadeOut(1.0f);
			iTween.AudioTo(BattleMusic.gameObject, 0.0f, 1.0f, 1);
			iTween.AudioTo(ExtraMusic.gameObject, 0.0f, 1.0f, 1);
		}
		
		RenderSettings.fog = false;
		if(leveltheme != null)
		{
			leveltheme.DisableGrass();
		}
		// The save runs before CheckGoal. If CheckGoal then ends the match, Complete clears the
		// "Data" entry written here.
		if(Statics.GetGameType() == GameType.Campaign || Statics.GetGameType() == GameType.Championship)
		{
			saveAction(null);
		}
		CheckGoal();
	}
	
	// The match's goal, one of MultiplayerMode's goal names (the lobby's win condition); CampaignGame gives its quest's.
	protected virtual string WinCondition
	{
		get
		{
			Lobby lobby = (Lobby)FindObjectOfType(typeof(Lobby));
			return lobby != null ? lobby.m_winCondition : string.Empty;
		}
	}
	
	// After a battle, the side that has lost its hero (capture the hero), all its troops (annihilate all enemies) or
	// else its capital has lost the level: the other side wins.
	protected void CheckGoal()
	{
		// Stops as soon as m_bGameIsDone is set, so only the first losing team is reported.
		for(int team = 1; team <= 2 && !m_bGameIsDone; team++)
		{
			BattlePlayer player = Players[team];
			// The default rule, used for any other win condition: losing the Capital means defeat.
			bool lost = player.Capital == null;
			if(WinCondition == "title_button_captureTheHero")
			{
				lost = !player.Troops.Exists(troop => troop.isHero);
			}
			else if(WinCondition == "title_button_annihilateAllEnemies")
			{
				lost = player.Troops.Count == 0;
			}
			if(lost)
			{
				m_bGameIsDone = true;
				// 3 - team gives the other side: a loss for team 1 makes team 2 the winner, and
				// the reverse.
				Complete(Players[3 - team]);
			}
		}
	}
	
	/// <summary>
	/// Ends the current turn and starts the next. Input is locked while the strategy panel closes,
	/// undo and selection are cleared and the player is switched. A local player's panels reopen
	/// after DynamicLighting.endOfTurnDelay, and then the new player's turn starts and the camera
	/// centres on one of its units.
	/// </summary>
	private IEnumerator endTurnAfterDelay()
	{
		allowInput = false;
		IsEndingTurn = true;
		
		DynamicLighting.m_resetNow = true;
	
		if(m_weather != null)
		{
			m_weather.CheckIfWeatherChange();
		}
				
		// The panel closes without its tween and tweening is switched back on right after, so only
		// this close is instant.
		if(InGameUI.m_strategyPanel.m_isOpen)
		{
			InGameUI.m_strategyPanel.m_tweenOnClose = false;
			InGameUI.m_strategyPanel.Close();
			InGameUI.m_strategyPanel.m_tweenOnClose = true;
		}
		
		SelectedUnitDeprecated = null;
		// The undo entry must not carry over into the next player's turn.
		ClearUndo();
		
		if(CurrentPlayer)
			CurrentPlayer.EndTurn();

		NumTurns++;
			
		if(CurrentPlayer.IsMe)
		{
			// A local player who finishes a turn is put in WaitingState before control passes on.
			ChangeControllerState(WaitingState.Instance);
		}
		
		// Swaps 1 and 2. Any value other than 1 becomes 1.
		CurrentTeam = (CurrentTeam == 1) ? 2 : 1;
		CurrentPlayer = Players[CurrentTeam];
			
		InGameUI.m_topPanel.UpdateAll();
		InGameUI.m_infoPanel.Close();
		InGameUI.m_menuPanel.Close();
	   
		// Both branches wait the same delay. The difference is that only the local branch reopens
		// the panels and clears IsEndingTurn.
		if(!CurrentPlayer.IsMe)
		{
			InGameUI.m_infoPanel.Close();
			InGameUI.m_menuPanel.Close();
			yield return new WaitForSeconds(DynamicLighting.endOfTurnDelay);
		}
		else
		{	
			yield return new WaitForSeconds(DynamicLighting.endOfTurnDelay);
			InGameUI.m_infoPanel.Open();
			InGameUI.m_menuPanel.Open();
			IsEndingTurn = false;
		}
		
		// The first troop is followed first. CenterOnUnit below may then choose a hero instead.
		if( CurrentPlayer.Troops.Count > 0 )
		{
			SelectedUnitDeprecated = CurrentPlayer.Troops[ 0 ];
			m_gameCamera.FollowObject(SelectedUnitDeprecated.transform);
		}
		
		FogMaker.ResetFog(0);
		
		if(CurrentPlayer)
		{
			CurrentPlayer.StartTurn();
			CenterOnUnit();
		}
	}
	
	/// <summary>
	/// Restarts the end-turn coroutine by name, so a second call during the delay cancels the first
	/// sequence and starts again.
	/// </summary>
	public virtual void EndTurn()
	{
		StopCoroutine("endTurnAfterDelay");
		StartCoroutine("endTurnAfterDelay");
	}
	
	/// <summary>
	/// Moves a troop to node and returns whether the move began. A human troop is relinked to node
	/// in advance and remembers its old tile. It is refused if node already holds a unit at its
	/// tile level. An AI troop is moved only from the prevNode set beforehand. The moves left after
	/// MoveTo are written back to the troop.
	/// </summary>
	public virtual bool MoveTroop(Troop troop, TileNode node )
	{
		if(!troop.Owner.IsAI)
		{
			// Only the human path checks occupancy. The AI path leaves that check to its caller.
			if(node.GetUnitInLevel(troop.tileLevel) != null)
			{
				return false;
			}
			troop.prevNode = troop.node;
			troop.node.units.Remove(troop);
			troop.node = node;
			troop.node.units.Add(troop);
		}
		else if(troop.prevNode == null)
		{
			// An AI troop without a recorded origin cannot be moved and is refused.
			return false;
		}
		
		TileNode from;
		int moves = 0;
		
		from = troop.prevNode;
		// AI moves use the troop's remaining points. Human moves pass -1, and whatever MoveTo
		// leaves in moves becomes MovesLeft.
		if(troop.Owner.IsAI)
		{
			moves = troop.MovesLeft;
		}
		else
		{
			moves = -1;
		}
		
		bool bSucceeded = troop.MoveTo(map, from, node, ref moves, false);
		if(bSucceeded)
		{
			// The save code prefers actualNode over the transform's parent when it records a
			// troop's position.
			troop.actualNode = node.name;
			if(troop.ShouldReply)
			{
				AudioClip replyMove;
				if(troop.name.Contains("Hero_France"))
				{
					replyMove = VoiceOverManager.Instance.getFrenchVO(false);
				}
				else if (troop.name.Contains("Hero_England"))
				{
					replyMove = VoiceOverManager.Instance.getEnglishVO();
				}
				else if (troop.name.Contains("Hero_Spain"))
				{
					replyMove = VoiceOverManager.Instance.getSpanishVO();
				}
				else if (troop.name.Contains("Hero_Hapsburgs"))
				{
					replyMove = VoiceOverManager.Instance.getGermanVO();
				}
				else
				{
					replyMove = soundbank.getSound(false);	
				}
				
				if(replyMove)	{PlaySound(replyMove);}
			}
			// Starts the troop's walking sound on ExtraMusic. The MoveComplete event fades it out
			// again.
			if(troop.MapWalkSound)
			{
				ExtraMusic.enabled = true;
				ExtraMusic.clip = troop.MapWalkSound;
				ExtraMusic.Play();
				if(PlayerPrefs.GetInt("S.Sound", 1) != 0)
				{
					iTween.AudioTo(ExtraMusic.gameObject, 1.0f, 1f, 0.5f);
				}
			}
			
			prevNode = from ;         // We store the last node in order to update the unit's position and links when the move completes
			troop.MovesLeft = moves;
			
			// Input stays locked until OnUnitEvent receives MoveComplete.
			allowInput = false;
			m_gameCamera.FollowObject(troop.transform);
		}
		
		return bSucceeded;
	}
	
	/// <summary>
	/// Puts back the recorded undo entry, if there is one, and closes every prompt that an action
	/// may have opened.
	/// </summary>
	public virtual void ActionPromptUndo()
	{
		UndoLastMove();
		
		if(InGameUI.m_createUnitPrompt.m_isOpen)
		{
			InGameUI.m_createUnitPrompt.Close();
		}
		if(InGameUI.m_abilityList.m_isOpen)
		{
			InGameUI.m_abilityList.Close();
		}
		if(InGameUI.m_salvageInfos.m_isOpen)
		{
			InGameUI.m_salvageInfos.Close();
		}
		InGameUI.m_actionPrompt.Close();
	}

	/// <summary>
	/// The attack and merge prompts close the action prompt and hand input to the target-picking
	/// state for that action.
	/// </summary>
	public void ActionPromptAttack()
	{
		InGameUI.m_actionPrompt.Close();
		ChangeControllerState(ShowingTargetTiles.Instance);
	}

	public void ActionPromptMerge()
	{
		InGameUI.m_actionPrompt.Close();
		ChangeControllerState(ShowingMergeTiles.Instance);
	}

	/// <summary>
	/// Finishes the land unit on the cursor tile: its turn is marked complete, it is reselected and
	/// input goes back to SelectingUnit. Open prompts are closed and campaign or championship games
	/// are saved.
	/// </summary>
	public virtual void ActionPromptDone()
	{
		DynamicLighting.m_moveNow = true;
		
		if(m_weather != null)
		{
			m_weather.CheckIfWeatherChange();
		}

		SelectedUnit = TileInCursor.GetUnitInLevel( TileNode.TileType.LandUnit ) as Unit;
		// With no land unit on the cursor tile, it returns before the prompts are closed and
		// before saving.
		if( SelectedUnit == null )	return;
		SelectedUnit.IsTurnComplete = true;
		SelectTile( SelectedUnit.node, true );

		ChangeControllerState(SelectingUnit.Instance);

		if(InGameUI.m_createUnitPrompt.m_isOpen)
		{
			InGameUI.m_createUnitPrompt.Close();
		}
		
		if(InGameUI.m_abilityList.m_isOpen)
		{
			InGameUI.m_abilityList.Close();
		}
		
		if(InGameUI.m_salvageInfos.m_isOpen)
		{
			InGameUI.m_salvageInfos.Close();
		}
		
		InGameUI.m_actionPrompt.Close();
		if(Statics.GetGameType() == GameType.Campaign || Statics.GetGameType() == GameType.Championship)
		{
			saveAction(null);
		}
	}
	
/// <summary>
/// Building counterpart of ActionPromptDone. It marks the building's turn complete and returns to
/// SelectingUnit without saving, because OnBuildingUpgrade saves after calling it.
/// </summary>
public void ActionPromptUpgrade()
{
	DynamicLighting.m_moveNow = true;
		
	if(m_weather != null)
	{
		m_weather.CheckIfWeatherChange();
	}
	SelectedUnit = TileInCursor.GetUnitInLevel( TileNode.TileType.Building ) as Building;
	if( SelectedUnit == null )	return;
	SelectedUnit.IsTurnComplete = true;
	SelectTile( SelectedUnit.node, true );
	ChangeControllerState(SelectingUnit.Instance);
	
	InGameUI.m_actionPrompt.Close();
}

	/// <summary>
	/// Fight and the two back options only switch controller state. Cancel and Undo both go back to
	/// choosing a target.
	/// </summary>
	public void BattlePromptFight()
	{
		ChangeControllerState(ShowingBattleScene.Instance);
	}

	public void BattlePromptCancel()
	{
		ChangeControllerState(ShowingTargetTiles.Instance);
	}

	public void BattlePromptUndo()
	{
		ChangeControllerState(ShowingTargetTiles.Instance);
	}

/// <summary>
/// Shows the refund that SalvageBuilding would pay, using the same 75% rounded down. The cursor
/// tile must hold a building.
/// </summary>
public void ActionPromptShowSalvage()
{
	InGameUI.m_salvageInfos.Open();
	Building salvagedBuilding = TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
	InGameUI.m_salvageInfos.updateAmounts(Mathf.FloorToInt(salvagedBuilding.WoodCost * 0.75f),
		Mathf.FloorToInt(salvagedBuilding.GoldCost * 0.75f));
}

/// <summary>
/// Salvages the building on the cursor tile and does nothing when the tile holds none.
/// </summary>
public void ActionPromptDoSalvage()
{
	Building salvageBuilding = TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
	if(salvageBuilding != null)
	{
		SalvageBuilding(salvageBuilding);
	}
}
	
public void salvageInfosUndo()
{
	InGameUI.m_salvageInfos.Close();
}

	/// <summary>
	/// Records an undo entry that returns to SelectingUnit on the same tile and building before the
	/// action prompt opens, so ActionPromptUndo can step back.
	/// </summary>
	public void BuildingSelect()
	{
		mUndo.IsEmpty = false;
		mUndo.Tile = TileInCursor;
		mUndo.SelectedUnit = TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
		mUndo.ControllerState = SelectingUnit.Instance;
		
		InGameUI.m_selectUnitPrompt.Close();

		ChangeControllerState(ShowingActionPrompt.Instance);
	}

	/// <summary>
	/// Moves on from unit choice to showing the selected troop's move tiles.
	/// </summary>
	public void TroopSelect()
	{
		InGameUI.m_selectUnitPrompt.Close();
		
		ChangeControllerState(ShowingMoveTiles.Instance);
	}
	
	public void SelectionCancel()
	{
		InGameUI.m_selectUnitPrompt.Close();
		
		ChangeControllerState(SelectingUnit.Instance);
	}
		
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------

	public virtual void OnUnitEvent( NaviUnit unit, int eventCode )
	{
		// The int event code is cast to UnitEventCode. Codes other than MoveComplete and
		// AttackComplete are ignored.
		switch((UnitEventCode)eventCode)
		{
		case UnitEventCode.MoveComplete:
		{
		    // Fades out the walking sound started by MoveTroop, unless it is already silent.
		    if(ExtraMusic.volume > float.Epsilon)
		    {
		     	iTween.AudioTo(ExtraMusic.gameObject, 0.0f, 1f, 0.5f);
		    }

			if(!useTurns)
			{
				Troop t = unit as Troop;
				if(t)
				    t.MovesLeft = t.CurMaxMove;
			}

			if(!hideMarkersOnMove)
			{
				if(prevNode != null)
				{
					if(SelectedTroop)
					{
						HideTilesForSelection();
					}
				}
			}
			
			// Unlocks the input that MoveTroop locked.
			allowInput = true;
			
			if(CurrentPlayer.IsMe)
			{
				m_isUnitDoneMoving = true;
			}
			
			// Removes the move event object, if one is active.
			if(mUnitMoveEventObject)
			{
				GameObject.Destroy(mUnitMoveEventObject);
				mUnitMoveEventObject = null;
			}
			
			break;
		}
		// Unlocks input after an attack. Without turns, the unit is reselected straight away.
		case UnitEventCode.AttackComplete:
		{
			allowInput = true;
			
			if(useTurns == false)
			{
				OnNaviUnitClick(unit.gameObject);
			}
			
			break;
		}
		default:
			break;
		}
	}

	/// <summary>
	/// Ends the match with winner. It locks input, shows the results panel and stops AI movement
	/// when the AI won. It then clears the "Data" save, so a finished match cannot be resumed.
	/// </summary>
	public virtual void Complete( BattlePlayer winner )
	{
		m_bGameIsDone = true;
		
		GameResults results = new GameResults();
		results.winner = winner;
		
		allowInput = false;

		InGameUI.m_resultsPanel.m_gameResults = results;
		InGameUI.m_resultsPanel.Open();
		
		if(winner.IsAI)
		{
			AIPlayer.canMove = false;
		}

		PlayerPrefs.SetString("Data", string.Empty);
	}

	/// <summary>
	/// Scans every building of Players[0] by squared distance, which avoids square roots and keeps
	/// the order. It returns that squared distance and the building in closest. With no buildings,
	/// closest is null and the result is float.MaxValue.
	/// </summary>
	public float GetClosestNeutralBuilding( TileNode from, out Building closest )
	{
		closest = null;
		float closestDist = float.MaxValue;
		Vector3 pos = from.transform.position;
		foreach(Building building in Players[0].Buildings)
		{
			float dist = (pos - building.node.transform.position).sqrMagnitude;
			if(closest == null || dist < closestDist)
			{
				closest = building;
				closestDist = dist;
			}
		}
		return closestDist;
	}
	
	/// <summary>
	/// Same search over all units of Players[0]. The result is also a squared distance.
	/// </summary>
	public float GetClosestNeutralUnit( TileNode from, out Unit closest )
	{
		closest = null;
		float closestDist = float.MaxValue;
		Vector3 pos = from.transform.position;
		foreach(Unit unit in Players[0].AllUnits)
		{
			float dist = (pos - unit.node.transform.position).sqrMagnitude;
			if(closest == null || dist < closestDist)
			{
				closest = unit;
				closestDist = dist;
			}
		}
		return closestDist;
	}
	
	/// <summary>
	/// Tiles that HideHighlightedTiles will hide. ShowMoveTilesForTroop and ShowAttackTilesForTroop
	/// replace it, and ShowMergeTilesForTroop appends to it without clearing.
	/// </summary>
	private List<TileNode> m_highlightedTiles = new List<TileNode>();

	/// <summary>
	/// Paints the move-and-attack range red, then paints pathable tiles blue over it and eligible
	/// heal targets green. Only the red range list and the green tiles are recorded in
	/// m_highlightedTiles.
	/// </summary>
	public void ShowMoveTilesForTroop()
	{
		m_highlightedTiles.Clear();
		m_highlightedTiles = SelectedTroop.GetNodesInMoveAndAttackRange();
		
		foreach( TileNode node in m_highlightedTiles )
		{
			node.SetColor(new Color(1,0,0));
			node.Show();
		}
		
		foreach( TileNode node in SelectedTroop.GetPathableNodes() )
		{
			node.SetColor(new Color(0,0,1));
			node.Show();
		}
		
		List<TileNode> healNodes = SelectedTroop.GetAllFriendliesInRange(true);
		foreach( TileNode node in healNodes )
		{
			Troop healCandidate = node.GetUnitInLevel(TileNode.TileType.LandUnit) as Troop;
			// A heal target must be damaged, share the selected troop's Name and stay strictly
			// below MaxHealth when both healths are added. For example, 40 + 50 against a maximum
			// of 100 qualifies, and 50 + 50 does not.
			if(healCandidate != null && healCandidate.Health < healCandidate.MaxHealth  
				&& healCandidate.Name == SelectedTroop.Name
				&& healCandidate.Health + SelectedTroop.Health < healCandidate.MaxHealth)
			{
				node.SetColor(new Color(0,0.56f,0));
				node.Show();	
				m_highlightedTiles.Add(node);
			}
		}
	}
	
	/// <summary>
	/// Replaces the highlight list with the enemies in range, painted red.
	/// </summary>
	public void ShowAttackTilesForTroop()
	{
		m_highlightedTiles.Clear();
		m_highlightedTiles = SelectedTroop.GetAllEnemiesInRange();
		
		foreach( TileNode node in m_highlightedTiles )
		{
			node.SetColor(new Color(1,0,0));
			node.Show();
		}
	}
	
	/// <summary>
	/// Checks only the tiles directly linked to the selected troop's tile. A neighbour turns green
	/// when it holds a current-team unit whose name appears in the selected troop's name and whose
	/// health, added to the selected troop's, fits within its MaxHealth. This is the same limit
	/// that caps MergeUnit.
	/// </summary>
	public void ShowMergeTilesForTroop()
	{
		TileNode nodeToCheck;
		for(int i = 0; i < SelectedTroop.node.nodeLinks.Length;++i)
		{
			nodeToCheck = SelectedTroop.node.nodeLinks[i];
			Unit u = nodeToCheck != null ? nodeToCheck.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit : null;
			if(u == null)
			{
				continue;
			}
			if(u.Owner.Team == CurrentTeam &&
				SelectedTroop.name.Contains(u.name) &&
				u.Health + SelectedTroop.Health <= u.MaxHealth)
			{
				nodeToCheck.SetColor(new Color(0,0.56f,0));
				nodeToCheck.Show();	
				m_highlightedTiles.Add(nodeToCheck);
			}
		}
	}
	
	/// <summary>
	/// Hides each recorded tile and turns its collider back on. It does not clear the list.
	/// </summary>
	public void HideHighlightedTiles()
	{
		foreach( TileNode node in m_highlightedTiles )
		{
			node.Hide();
			node.EnableCollider(true);
		}
	}
	
	/// <summary>
	/// Breadth-first search from startNode for the nearest tile, counted in links, that carries the
	/// resource type. A tile with no building always matches. A tile with a resource building
	/// matches when the building is on the peasant's team and has fewer attachments than allowed,
	/// or when the AI has already assigned that tile to this peasant. It returns null if no
	/// reachable tile matches.
	/// </summary>
	public TileNode FindClosestResourceNode( TileNode startNode, ResourceType type, PeasantTroop peasant )
	{
		// Raising the shared search stamp marks every tile as unvisited without a reset pass.
		// Tiles are stamped when queued, so each one is queued at most once.
		TileNode.SearchIndex++;
		
		//BFS
		Queue<TileNode> queue = new Queue<TileNode>();
		startNode.SearchVal = TileNode.SearchIndex;
		queue.Enqueue(startNode);
		while(queue.Count > 0)
		{
			TileNode curNode = queue.Dequeue();
			
			ResourcesBuilding rb = curNode.GetUnitInLevel(TileNode.TileType.Building) as ResourcesBuilding;
			int max = 0;
			if(rb != null)
			{
				// The slot limit is the number of Normal or Woods neighbours, capped by
				// AllowedNumberToBuild. With 5 such neighbours and Farming level 2, a Mill allows
				// 4.
				foreach(TileNode node in curNode.nodeLinks)
				{
					if(node != null && (node.Terrain == TileNode.TerrainType.Normal || node.Terrain == TileNode.TerrainType.Woods))
					{
						++max;
					}
				}
				if(max > AllowedNumberToBuild(rb.Type))
				{
					max = AllowedNumberToBuild(rb.Type);
				}
			}
			
			if(curNode.Resource == type)
			{
				if(rb == null || 
					((rb.Team == peasant.Team && rb.Attachments.Count < max) ||
					 (AIPlayer.targetNodes.ContainsKey(curNode) && AIPlayer.targetNodes[curNode] == peasant)))
				{
				    return curNode;
				}
			}
		
			foreach(TileNode node in curNode.nodeLinks)
			{
				if(node == null)
				{
					continue;
				}
				
				if(node.SearchVal != TileNode.SearchIndex)
				{
					node.SearchVal = TileNode.SearchIndex;
					queue.Enqueue(node);
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Twice the current player's level in the matching tech. A building type not listed here
	/// allows 0.
	/// </summary>
	private int AllowedNumberToBuild(UnitType building)
	{
		switch(building)
		{
			case UnitType.Mill:
				return (CurrentPlayer.TechTree[(int)Tech.Farming].level * 2);
			case UnitType.GoldMine:
				return (CurrentPlayer.TechTree[(int)Tech.Mining].level * 2);
			case UnitType.SawMill:
				return (CurrentPlayer.TechTree[(int)Tech.Forestry].level * 2);
			default:
				return 0;
		}
	}
	
	
	/// <summary>
	/// Hides tiles around the selected troop out to the larger of its move and attack range, using
	/// a fresh search stamp.
	/// </summary>
	public void HideTilesForSelection()
	{
		if( SelectedTroop )
		{
			TileNode.SearchIndex++;
			
			_HideTilesForSelectionRecurse( SelectedTroop.node, Mathf.Max(SelectedTroop.CurMaxMove, SelectedTroop.CurAtkRange) );
		}
	}
	
	/// <summary>
	/// Stamps dis, hides every linked tile not yet stamped, and recurses into all links while
	/// radius stays above 0. With a starting radius of 1, only the direct neighbours are hidden.
	/// With 2, their neighbours are hidden too, except tiles already used as a centre.
	/// </summary>
	public void _HideTilesForSelectionRecurse( TileNode dis, int radius )
	{
		dis.SearchVal = TileNode.SearchIndex;
		
		radius--;
		
		foreach( TileNode node in dis.nodeLinks )
		{
			if(node == null)
			{
				continue;
			}
			
			if(node.SearchVal < TileNode.SearchIndex)
			{
				node.Show(false);
			}
		}
		
		if( radius > 0 )
		{
			foreach( TileNode node in dis.nodeLinks )
			{
				if(node == null)
				{
					continue;
				}
				
				_HideTilesForSelectionRecurse(node,radius);
			}
		}
	}
	
	/// <summary>
	/// Plays clip on SoundSource only when the sound preference is not 0. It cuts off whatever clip
	/// was playing.
	/// </summary>
	public void PlaySound(AudioClip clip)
	{
		int sound = PlayerPrefs.GetInt("S.Sound", 1);
		if(sound !=  0)
		{
			SoundSource.Stop();
			SoundSource.clip = clip;
			SoundSource.Play();
		}
	}

	/// <summary>
	/// Delayed form of PlaySound. The preference is read after the wait.
	/// </summary>
	private IEnumerator PlaySoundWithDelay(AudioClip p_clip, float p_delay = 0)
	{
		yield return new WaitForSeconds(p_delay);

		int sfx = PlayerPrefs.GetInt("S.Sound", 1);
		if(sfx !=  0)
		{
			SoundSource.Stop();
			SoundSource.clip = p_clip;
			SoundSource.Play();
		}
	}
	
	/// <summary>
	/// Stops p_audioSource after p_delay seconds.
	/// </summary>
	private IEnumerator StopSoundWithDelay(AudioSource p_audioSource, float p_delay = 0)
	{
		yield return new WaitForSeconds(p_delay);
		p_audioSource.Stop();
	}

	/// <summary>
	/// Applies the music preference. During a battle the preference value is used directly as the
	/// volume of the battle and extra music. Outside a battle, VolumeAdust gets its timer started
	/// with true when music is on and false when it is off.
	/// </summary>
	internal void MusicSettingToggled()
	{
		int sound = PlayerPrefs.GetInt("S.Music", 1);

		if (IsBattling)
		{
			BattleMusic.volume = sound;
			ExtraMusic.volume = sound;
			BattleAudioManager.Instance.FadeIn(0.1f);
		}
		else if (sound != 0) 
		{
			VolumeAdust.Instance.StartTimer(true);
		}
		else
		{
			VolumeAdust.Instance.StartTimer(false);
		}
	}
		
	/// <summary>
	/// One step of undo: the tile and unit to restore and the controller state to return to.
	/// IsEmpty marks it unused.
	/// </summary>
	public struct UndoEntry
	{
		public bool IsEmpty;
		
		public TileNode Tile;
		public Unit SelectedUnit;
		
		public ControllerState ControllerState; 
	}
	
	/// <summary>
	/// Filled by BuildingSelect and cleared by ClearUndo, UndoLastMove and endTurnAfterDelay.
	/// </summary>
	public UndoEntry mUndo;
	
	public void ClearUndo()
	{
		mUndo.IsEmpty = true;
		mUndo.SelectedUnit = null;
		mUndo.Tile = null;
		mUndo.ControllerState = null;
	}
	
	/// <summary>
	/// Restores the recorded unit to its tile and state. Nothing happens unless the entry is in use
	/// and its unit, tile and state are all set. Fog is rebuilt for the current team because the
	/// unit's vision may have moved. The entry is cleared before the state change.
	/// </summary>
	public void UndoLastMove()
	{
		if( mUndo.IsEmpty ) return;
		
		if( mUndo.SelectedUnit && mUndo.Tile && mUndo.ControllerState != null )
		{
			mUndo.SelectedUnit.transform.position = NaviUnit.getPositionOnTile(mUndo.Tile);
			// Keeps only the y and w components of the rotation and drops x and z.
			mUndo.SelectedUnit.transform.rotation = new Quaternion(0, mUndo.SelectedUnit.transform.rotation.y, 0, mUndo.SelectedUnit.transform.rotation.w);
			mUndo.SelectedUnit.LinkWith(mUndo.Tile);
			SelectTile(mUndo.Tile,true);
			// The state is copied out first because ClearUndo nulls it before
			// ChangeControllerState runs.
			ControllerState state = mUndo.ControllerState;
			
			mUndo.SelectedUnit.hasUndo = true;
			
			FogMaker.ResetFog(CurrentTeam);
			
			Unit[] all = GameObject.FindObjectsOfType(typeof(Unit)) as Unit[];
			
			foreach(Unit u in all)
			{
				if(u.Team == Game.Instance.CurrentTeam)
				{
					FogMaker.CalcFog(u, u.VisionRange, 0);
				}
			}

			ClearUndo();
			ChangeControllerState(state);
		}
	}
	
	/// <summary>
	/// Moves the cursor selection to p_tile and points the info panel at its land unit, else its
	/// building, else the bare tile. The panels open only outside battles and turn changes and only
	/// on the local player's turn. The selection marker's layer depends on whether the tile holds
	/// units.
	/// </summary>
	public void SelectTile( TileNode p_tile, bool p_followCursor = true )
	{
		TileInCursor = p_tile;
		
		Unit unit = TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		
		if(unit == null)
		{
			unit = TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Unit;
		}
		
		if(unit)
		{
			InGameUI.m_infoPanel.m_unit = unit;
			InGameUI.m_infoPanel.m_tile = unit.node;
		}
		else
		{
			InGameUI.m_infoPanel.m_unit = null;
			InGameUI.m_infoPanel.m_tile = p_tile;
		}
		
		if(!IsBattling && !IsEndingTurn && CurrentPlayer.IsMe)
		{
			InGameUI.m_infoPanel.Open();
			InGameUI.m_menuPanel.Open();
		}
		
		if(p_tile.units.Count == 0)
		{
			selectionMarker.changeLayer(16);
		}
		else
		{
			selectionMarker.changeLayer(0);
		}
		
		selectionMarker.Show( p_tile.transform );
		
		if( p_followCursor )
		{
			m_cursor.transform.position = p_tile.transform.position;
		}
	}
	
	/// <summary>
	/// Cycles what the info panel describes on the cursor tile: unit, then building, then the bare
	/// tile, then back to the unit. A missing unit or building is skipped.
	/// </summary>
	public void ShiftTileLayer()
	{
		Unit unit = TileInCursor.GetUnitInLevel(TileNode.TileType.LandUnit) as Unit;
		Unit building = TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Unit;
		
		if(unit && InGameUI.m_infoPanel.m_unit == unit)
		{
			if(building)
			{
				InGameUI.m_infoPanel.m_unit = building;
				InGameUI.m_infoPanel.m_tile = building.node;
			}
			else
			{
				InGameUI.m_infoPanel.m_unit = null;
				InGameUI.m_infoPanel.m_tile = TileInCursor;
			}
		}
		else if(building && InGameUI.m_infoPanel.m_unit == building)
		{
			InGameUI.m_infoPanel.m_unit = null;
			InGameUI.m_infoPanel.m_tile = TileInCursor;
		}
		else if(unit)
		{
			InGameUI.m_infoPanel.m_unit = unit;
			InGameUI.m_infoPanel.m_tile = unit.node;
		}
		else if(building)
		{
			InGameUI.m_infoPanel.m_unit = building;
			InGameUI.m_infoPanel.m_tile = building.node;
		}
		InGameUI.m_infoPanel.Open();
	}
	
	/// <summary>
	/// int.MinValue means no unit has been picked yet, so the first GetNextUnit call starts at
	/// index 0.
	/// </summary>
	public int unitIterator = int.MinValue;

	/// <summary>
	/// Steps through the local player's units that have not finished their turn. These are troops,
	/// town buildings except watch towers, and the capital, in that order. The index wraps at both
	/// ends. With 3 active units, stepping +1 from 2 gives 0 and stepping -1 from 0 gives 2. The
	/// camera then moves to the unit found.
	/// </summary>
	public void GetNextUnit(int nextIdle = 1)
	{
		if(!CurrentPlayer.IsMe)
		{
			return;
		}
		
		List<Unit> activeUnits = new List<Unit>();
		
		foreach(Unit unit in CurrentPlayer.Troops)
		{
			if(!unit.IsTurnComplete)
			{
				activeUnits.Add(unit);
			}
		}
		
		foreach(Building building in CurrentPlayer.TownBuildings)
		{
			if(building.Type != UnitType.WatchTower)
				if(!building.IsTurnComplete)
			    {
				    activeUnits.Add(building);
			    }
		}
		
		if(CurrentPlayer.Capital != null)
		{
			if(!CurrentPlayer.Capital.IsTurnComplete)
			{
				activeUnits.Add(CurrentPlayer.Capital);
			}
		}

		if(activeUnits.Count <= 0)
		{
			return;
		}

		if(unitIterator == int.MinValue)
		{
			unitIterator = 0;
		}
		else
		{
			unitIterator += nextIdle;
		}

		// Any overflow returns to 0 rather than wrapping by the remainder, so a step of 2 from
		// index 1 of 3 gives 0.
		if(unitIterator >= activeUnits.Count )
		{
			unitIterator = 0;
		}
		
		if(unitIterator < 0)
		{
			unitIterator = activeUnits.Count-1;
		}
		
		Unit active = activeUnits[unitIterator];
		
		if(active && (!active.IsTurnComplete))
		{
			m_gameCamera.FollowObject(active.transform);
			SelectTile( active.node, true );
			return;
		}
	}
	
   /// <summary>
   /// Steps forward by one through the unfinished units.
   /// </summary>
   public void GetIdleUnit()
   {
	   GetNextUnit(1);
   }

	/// <summary>
	/// Upgrades the building on the cursor tile when its UpgradeCost fits within the owner's Wood.
	/// A level 2 building also needs Engineering at level 3 or above, unless the current player is
	/// AI. Error messages are shown only to human players. A successful upgrade is finished through
	/// ActionPromptUpgrade, sent online and saved.
	/// </summary>
	public void OnBuildingUpgrade()
	{
		Building target = Instance.TileInCursor.GetUnitInLevel(TileNode.TileType.Building) as Building;
		
		if(target && target.UpgradeCost <= target.Owner.Wood)
		{
			if(target.Level == 2 && target.Owner.TechTree[(int)Tech.Engineering].level < 3 && !Instance.CurrentPlayer.IsAI)
			{
				Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleResearchToUpgrade"),Localization.Localize("game_label_mesDescResearchToUpgrade"));
				return;
			}				
			target.Upgrade();
			Instance.InGameUI.m_infoPanel.UpdateInfo();
			Instance.ActionPromptUpgrade();
			if(OnlineMultiplayerGame.Instance != null && Instance.CurrentPlayer.IsMe)
			{
				OnlineMultiplayerGame.Instance.SendUpgradeMessage(target.node.idx);
			}
			if(Statics.GetGameType() == GameType.Campaign || Statics.GetGameType() == GameType.Championship)
			{
				saveAction(null);
			}
		}
		else
		{
			if(!Instance.CurrentPlayer.IsAI)
			{
				Instance.InGameUI.m_errorPanel.ShowMessage(Localization.Localize("game_label_mesTitleInsufficientResources"),Localization.Localize("game_label_mesDescInsufficientResources"));
			}
		}
	}

	/// <summary>
	/// Adds fire or smoke effects so that their count follows the building's lost health, and
	/// counts effects already spawned so none are added twice.
	/// </summary>
	public void OnBuildingDamage(Building building)
	{
		//damage max = 5
		int maxDamage = 5;
		
		//calculate chance to spawn new damage fx
		float realDamage = 1-building.Health/building.MaxHealth;

		// For example, 40 of 100 health gives 1 - 0.4 = 0.6 and CeilToInt(3.0) = 3. With 1 effect
		// already present, 2 more are spawned.
		int numDamageFx = Mathf.CeilToInt(maxDamage*realDamage);
		numDamageFx -= building.NumDamageFx;
		
		numDamageFx = Mathf.Clamp(numDamageFx,0,maxDamage);
		
		//spawn the damage fx
		building.NumDamageFx += numDamageFx;
		for(int i = 0; i < numDamageFx; i++)
		{
			ParticleManager.CreateDamageFx(building);
		}
	}
	
	/// <summary>
	/// Loads the Loader scene, which then loads the title scene. fromLevelEnd tells it the match
	/// ended.
	/// </summary>
	public void ExitFromLevel()
	{
		SceneControl.fromLevelEnd = true;
		SceneControl.toLoad = "TitleAndroid";
		Application.LoadLevel("Loader");
	}
	
	/// <summary>
	/// Marks campaign and championship games as closed correctly before leaving through the Loader
	/// scene with fromLevel set.
	/// </summary>
	public virtual void BackToMainMenu()
	{
		if(Statics.GetGameType() == GameType.Campaign || Statics.GetGameType() == GameType.Championship)
		{
			PlayerPrefs.SetInt("GameClosedCorrectly",1);
		}
		SceneControl.fromLevel = true;
		SceneControl.toLoad = "TitleAndroid";
		Application.LoadLevel("Loader");
	}
	
	/// <summary>
	/// Quits the application, after marking campaign and championship games as closed correctly.
	/// </summary>
	public virtual void Quit()
	{
		if(Statics.GetGameType() == GameType.Campaign || Statics.GetGameType() == GameType.Championship)
		{
			PlayerPrefs.SetInt("GameClosedCorrectly",1);
		}
		Application.Quit();
	}
	
	/// <summary>
	/// Scales every troop with the camera size, tweening over 1 second. Sizes at or above 6.5 keep
	/// initialUnitScale. With 0.55 and a size of 3.25, the scale is 0.55 × 3.25 / 6.5 = 0.275.
	/// </summary>
	protected void scaleUnit(float fcurrCamSize)
	{
		m_gameCamera.targetSize = fcurrCamSize;
		
		float maxScale = Instance.initialUnitScale;
		float minCameraSize = 6.5f;
		
		float newUnitScale = maxScale*fcurrCamSize/minCameraSize;
		
		if(newUnitScale >= maxScale)
		{
			newUnitScale = maxScale;
		}
		
		for(int i = 0; i < Instance.Players.Length; i++)
		{
			for(int u = 0; u < Instance.Players[i].Troops.Count; u++)
			{
				iTween.ScaleTo(Instance.Players[i].Troops[u].transform.gameObject,
				iTween.Hash("scale", new Vector3(newUnitScale,newUnitScale,newUnitScale),
				"time", 1.0f,
				"easetype", iTween.EaseType.easeOutQuart));
			}
		}
	}
	
	/// <summary>
	/// Gives one new unit the same camera-based scale at once, without a tween, so spawned units
	/// match units already on the map.
	/// </summary>
	protected void scaleUnitIndependent(Unit p_unit)
	{
		float maxScale = Instance.initialUnitScale;
		float minCameraSize = 6.5f;
		
		float newUnitScale = maxScale*m_gameCamera.targetSize/minCameraSize;
		
		if(newUnitScale >= maxScale)
		{
			newUnitScale = maxScale;
		}
		
		p_unit.transform.localScale = Vector3.one*newUnitScale;
		
	}
	
	/// <summary>
	/// Shows the saving text and clears it after 1 second. Invoke uses the method name, so
	/// hideSavingLabel must keep that name.
	/// </summary>
	public void showSavingLabel()
	{
		InGameUI.savingLabel.text = Localization.Localize("game_label_saving");
		Invoke("hideSavingLabel",1.0f);
	}
	
	public void hideSavingLabel()
	{
		InGameUI.savingLabel.text = string.Empty;
	}
	
	/// <summary>
	/// Fills SaveSystem's static data in order: players, units, weather, turn count, match data. It
	/// then serialises everything to JSON under the "Data" preference. player chooses whose turn is
	/// recorded, and null means the current player.
	/// </summary>
	public void saveAction(BattlePlayer player)
	{
		Debug.Log("SAVING......");
		showSavingLabel();
		savePlayers(player);
		saveUnitState();
		saveWeather();
		saveTurns();
		saveMatchData();
		string jsonString = SaveSystem.SaveSystemToJson();
		PlayerPrefs.SetString("Data",jsonString);
	}
	
	/// <summary>
	/// Without a weather controller, the weather fields keep their earlier values.
	/// </summary>
	private void saveWeather()
	{
		if(m_weather != null)
		{
			SaveSystem.gameData[0].actualWeather = m_weather.actualWeather.ToString();
			SaveSystem.gameData[0].selectTheme = m_weather.theme.selectTheme.ToString();
		}
	}
	
	private void saveTurns()
	{
		SaveSystem.gameData[0].turn = NumTurns;
	}
	
	/// <summary>
	/// Championship saves record the map, goal and both faction indexes. Campaign saves record the
	/// map as a campaign-quest string.
	/// </summary>
	private void saveMatchData()
	{
		SaveSystem.gameData[0].gameType = Statics.GetGameType();
		if(Statics.GetGameType() == GameType.Championship)
		{
			SaveSystem.gameData[0].levelIndex = MultiplayerMode.currentMapIndex;
			SaveSystem.gameData[0].goalIndex = MultiplayerMode.currentGoalIndex;
			SaveSystem.gameData[0].myFaction = MultiplayerMode.firstPlayerIndex;
			SaveSystem.gameData[0].enemyFaction = MultiplayerMode.secondPlayerIndex;
		}
		else if(Statics.GetGameType() == GameType.Campaign)
		{
			SaveSystem.gameData[0].savedMap = "C-" + Statics.GetCampaignIndex() + "-" + Statics.GetQuestIndex(); //    "C-1-2" = Campaign 1 Quest 2
		}
	}

	/// <summary>
	/// Copies team 1 into playerData[0] and team 2 into playerData[1], then saves both sides' tech
	/// and skills.
	/// </summary>
	public void savePlayers(BattlePlayer player)
	{
		SavedPlayer playerOne = new SavedPlayer();
		SavedPlayer playerTwo = new SavedPlayer();
		
		if(player != null)
		{
			SaveSystem.gameData[0].lastTurnPlayer = player.Team;
		}
		else
		{
			SaveSystem.gameData[0].lastTurnPlayer = CurrentPlayer.Team;
		}
		
		playerOne.team = 1;
		playerOne.gold = Players[1].Gold;
		playerOne.wood = Players[1].Wood;
		playerOne.mercenaryPoints = Players[1].MercenaryPoints;
		playerOne.kills = Players[1].Kills;
		playerOne.researches = Players[1].Researches;
		playerOne.captures = Players[1].Captures;
		
		playerTwo.team = 2;
		playerTwo.gold = Players[2].Gold;
		playerTwo.wood = Players[2].Wood;
		playerTwo.mercenaryPoints = Players[2].MercenaryPoints;
		playerTwo.kills = Players[2].Kills;
		playerTwo.researches = Players[2].Researches;
		playerTwo.captures = Players[2].Captures;
		
		SaveSystem.playerData[0] = playerOne;
		SaveSystem.playerData[1] = playerTwo;
		
		Players[1].saveTech();
		Players[2].saveTech();
		
		Players[1].saveSkills();
		Players[2].saveSkills();
	}

	/// <summary>
	/// Records rotation and health as strings along with type, team, turn and build flags for each
	/// unit of teams 1 and 2. Buildings store their parent tile's name and level. Troops store
	/// actualNode when set, otherwise the parent's name. Players[0] is not saved.
	/// </summary>
	public void saveUnitState()
	{
		List<SavedUnit> units = new List<SavedUnit>();
		foreach(Unit unit in Players[1].AllUnits)
		{
			SavedUnit savedUnit = new SavedUnit();
			savedUnit.rotX = unit.transform.rotation.x.ToString();
			savedUnit.rotY = unit.transform.rotation.y.ToString();
			savedUnit.rotZ = unit.transform.rotation.z.ToString();
			savedUnit.rotW = unit.transform.rotation.w.ToString();
			savedUnit.health = unit.Health.ToString();
			savedUnit.playerTeam = unit.Team;
			savedUnit.unitType = unit.Type.ToString();
			savedUnit.turnDone = unit.IsTurnComplete;
			savedUnit.isBeingBuilded = unit.isBeingBuilded;
			if(unit.tileLevel == TileNode.TileType.Building)
			{
				savedUnit.node =  unit.transform.parent.name;
				savedUnit.isBuilding = true;
				savedUnit.level = ((Building)unit).Level;
			}
			else
			{
				savedUnit.isBuilding = false;
				if(unit.actualNode != string.Empty)
				{
					savedUnit.node =  unit.actualNode ;
				}
				else
				{
					savedUnit.node =  unit.transform.parent.name;
				}
			}
			units.Add(savedUnit);
		}
		
		foreach(Unit unit in Players[2].AllUnits)
		{
			SavedUnit savedUnit = new SavedUnit();
			savedUnit.rotX = unit.transform.rotation.x.ToString();
			savedUnit.rotY = unit.transform.rotation.y.ToString();
			savedUnit.rotZ = unit.transform.rotation.z.ToString();
			savedUnit.rotW = unit.transform.rotation.w.ToString();
			savedUnit.health = unit.Health.ToString();
			savedUnit.playerTeam = unit.Team;
			savedUnit.unitType = unit.Type.ToString();
			savedUnit.turnDone = unit.IsTurnComplete;
			savedUnit.isBeingBuilded = unit.isBeingBuilded;
			if(unit.tileLevel == TileNode.TileType.Building)
			{
				savedUnit.node =  unit.transform.parent.name;
				savedUnit.isBuilding = true;
				savedUnit.level = ((Building)unit).Level;
			}
			else
			{
				savedUnit.isBuilding = false;
				if(unit.actualNode != string.Empty)
				{
					savedUnit.node =  unit.actualNode ;
				}
				else
				{
					savedUnit.node =  unit.transform.parent.name;
				}
			}
			units.Add(savedUnit);
		}
		
		SaveSystem.unitData = units;
	}
	
	/// <summary>
	/// Rebuilds the match from SaveSystem. Resources and units come first, so tech and skills apply
	/// to the respawned units. The top panel is refreshed and the camera recentred last.
	/// </summary>
	public void loadSavedGame()
	{
		loadResources();
		loadUnits();
		
		Players[1].loadTech();
		Players[2].loadTech();
		
		Players[1].loadSkills();
		Players[2].loadSkills();
		
		NumTurns = SaveSystem.gameData[0].turn;
		
		InGameUI.m_topPanel.UpdateAll();
		
		CenterOnUnit();
	}
	
	public void loadResources()
	{
		Players[1].Gold = SaveSystem.playerData[0].gold;
		Players[1].Wood = SaveSystem.playerData[0].wood;
		Players[1].MercenaryPoints = SaveSystem.playerData[0].mercenaryPoints;
		
		Players[2].Gold = SaveSystem.playerData[1].gold;
		Players[2].Wood = SaveSystem.playerData[1].wood;
		Players[2].MercenaryPoints = SaveSystem.playerData[1].mercenaryPoints;
	}
	
	/// <summary>
	/// Removes every non-Town unit of teams 1 and 2, zeroes both supplies and respawns from the
	/// save. The units are collected into separate lists first because RemoveUnitWithOutAnimation
	/// changes AllUnits, which must not happen during its own foreach.
	/// </summary>
	public void loadUnits()
	{
		List<Unit> removeYellow = new List<Unit>();
		foreach(Unit unit in Players[1].AllUnits)
		{
			if(unit.Type != UnitType.Town)
			{
				removeYellow.Add(unit);
			}
		}
		List<Unit> removeEnemy = new List<Unit>();
		foreach(Unit unit in Players[2].AllUnits)
		{
			if(unit.Type != UnitType.Town)
			{
				removeEnemy.Add(unit);
			}
		}
		foreach(Unit unit in removeYellow)
		{
			if(unit.Type != UnitType.Town)
			{
				Instance.RemoveUnitWithOutAnimation(unit);
			}
		}
		foreach(Unit unit in removeEnemy)
		{
			if(unit.Type != UnitType.Town)
			{
				Instance.RemoveUnitWithOutAnimation(unit);
			}
		}
		// Supply starts from zero before the saved units are spawned again.
		Players[1].Supply = 0;
		Players[2].Supply = 0;
		addInitUnits();
	}

	/// <summary>
	/// Spawns each saved non-Town unit anew. A saved Town is applied to every existing Town of that
	/// team, since towns are never removed on load.
	/// </summary>
	public void addInitUnits()
	{
		foreach(SavedUnit unit in SaveSystem.unitData)
		{
			if(unit.unitType != UnitType.Town.ToString())
			{
				SpawnUnitAtPoint(unit.node, new Quaternion(float.Parse(unit.rotX),float.Parse(unit.rotY),float.Parse(unit.rotZ),float.Parse(unit.rotW)),(UnitType)System.Enum.Parse(typeof(UnitType),unit.unitType), Players[unit.playerTeam],float.Parse(unit.health),unit.turnDone,unit.isBeingBuilded,unit.isBuilding,unit.level);
			}
			else
			{
				foreach(Unit unitToModify in Players[unit.playerTeam].AllUnits)
				{
					if(unitToModify.Type == UnitType.Town)
					{
						configuereUnit(unitToModify,float.Parse(unit.health),new   Quaternion(float.Parse(unit.rotX),float.Parse(unit.rotY),float.Parse(unit.rotZ),float.Parse(unit.rotW)),unit.turnDone,unit.isBeingBuilded,unit.isBuilding,unit.level);
					}
				}
			}
		}
	}

	/// <summary>
	/// Tries the troop prefab first at "Units/Troops/&lt;type&gt;/&lt;type&gt;_&lt;faction&gt;". If
	/// none loads, it uses the building path and spawns on the map child tile named node. The saved
	/// state is then applied through configuereUnit.
	/// </summary>
	public Unit SpawnUnitAtPoint(string node, Quaternion rotation, UnitType type, BattlePlayer p_owner, float health, bool turnCompleted, bool isBeingBuilded, bool isBuilding, int level)
	{
		// For example, a Knight for England loads "Units/Troops/Knight/Knight_England".
		string path = "Units/Troops/"+ type +"/" + type + "_" + p_owner.Faction;
		Troop prefab = (Troop)Resources.Load(path, typeof(Troop));
		if(prefab == null)
		{
			// Resource buildings and the watch tower have one prefab for every faction. Other
			// buildings use a faction subfolder like troops.
			if(type == UnitType.Mill || type == UnitType.Farm || type == UnitType.GoldMine 
				|| type == UnitType.LumberCamp || type == UnitType.MineShaft || type == UnitType.SawMill
				|| type == UnitType.WatchTower)
			{
				path = "Units/Buildings/"+ type + "";
			}
			else
			{
				path = "Units/Buildings/"+ type +"/" + type + "_" + p_owner.Faction;
			}
			Building building = (Building)Resources.Load(path, typeof(Building));
			Unit theBuilding = SpawnUnit(p_owner, building, (map.transform.FindChild(node).GetComponent("TileNode") as TileNode), null);
			
			return configuereUnit(theBuilding, health, rotation, turnCompleted, isBeingBuilded, isBuilding, level);
		}
		else
		{
			Unit troop = SpawnUnit(p_owner, prefab, map.transform.FindChild(node).GetComponent("TileNode") as TileNode);
			return configuereUnit(troop, health, rotation, turnCompleted, isBeingBuilded, isBuilding, level);
		}
	} 
	
	/// <summary>
	/// Applies the saved health, rotation and flags to a spawned unit. If team 2 took the last
	/// saved turn and the unit is not under construction, its turn is reset, and isBeingBuilded
	/// keeps the spawned value. Otherwise the saved turn and construction flags are used.
	/// </summary>
	private Unit configuereUnit(Unit unit, float health,Quaternion rotation, bool turnCompleted, bool isBeingBuilded, bool isBuilding, int level)
	{
		if(SaveSystem.gameData[0].lastTurnPlayer == 2 && isBeingBuilded == false)
		{
			unit.IsTurnComplete = false;
		}
		else
		{
			unit.IsTurnComplete = turnCompleted;
			unit.isBeingBuilded = isBeingBuilded;
		}
		
		// Buildings get their saved level. The false passed with it is forwarded to
		// Building.SetLevel.
		if(isBuilding)
		{
			(unit as Building).SetLevel(level,false);
		}
		
		unit.transform.rotation = rotation;
		unit.Health = health;
		return unit;
	}
}

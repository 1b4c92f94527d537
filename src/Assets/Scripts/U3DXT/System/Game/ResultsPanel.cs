/*
 * Runs the end-of-game results screen. When it opens, it picks a message and two ring sets, hides
 * and shrinks them, and pushes the two buttons off screen. The TweenOnOpen override then fades and
 * scales everything back in on timed tweens, starting from the alpha, scale and positions that
 * OnOpen set. Continuing sets scene-control flags, leaves any online room, clears the saved "Data"
 * preference and loads the title through the loader scene. In offline two-player games it also
 * names the winning player in a label that fades in later.
 */
using UnityEngine;

/// <summary>
/// ResultsPanel that allows the player to "Continue" at the end
/// of the game. Continuing returns the player to the title screen.
/// </summary>
public class ResultsPanel : UI
{
	public GameResults m_gameResults;
	public GameObject m_overlay;
	/// <summary>
	/// Index 0 of m_msgs, m_rings1 and m_rings2 holds the set shown with the positive result clip
	/// (offline games and a local human win), and index 1 holds the set for every other outcome.
	/// OnOpen copies the chosen entries into m_msg, m_ring1 and m_ring2.
	/// </summary>
	public GameObject[] m_msgs;
	public GameObject[] m_rings1;
	public GameObject[] m_rings2;
	[SerializeField] private UILabel m_playerLabel;
	private GameObject m_msg;
	private GameObject m_ring1;
	private GameObject m_ring2;

	public void OnResultsContinue()
	{
		// The cast yields null outside a campaign, so Unity's object-to-bool test sends every
		// other mode to the else branch.
		if(Game.Instance as CampaignGame)
		{
			SceneControl.fromLevelEnd = true;
		}
		else
		{
			SceneControl.fromLevel = true;
			// Online cleanup runs only when an online game and its message queue both exist. It
			// resets the ack flags and empties the queue so nothing from this match remains in
			// them.
			if(OnlineMultiplayerGame.Instance != null && MPMessageQueue.m_messageQueue != null)
			{
				MultiplayerMode.Instance.LeaveRoom();
				MPMessageQueue.didReceiveAck = false;
				MPMessageQueue.didSentAck = false;
				MPMessageQueue.m_messageQueue.Clear();
			}
		}
		// Overwrites the stored "Data" preference with an empty string, then goes through the
		// "Loader" scene with "Title" as the target.
		PlayerPrefs.SetString("Data", string.Empty);
		SceneControl.toLoad = "Title";
		Application.LoadLevel("Loader");
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		// The player label starts hidden and is shown again only in the offline two-player branch.
		if (m_playerLabel)
			m_playerLabel.gameObject.SetActive(false);
		LocalizeUI("Btn1-Continue/Lbl", "title_button_continue");
		LocalizeUI("Btn0-ShowScores/Lbl", "game_button_showScores");

		if(OfflineMultiplayerGame.Instance)
		{
			m_msg = m_msgs[0];
			m_ring1 = m_rings1[0];
			m_ring2 = m_rings2[0];
			// Players is indexed from 1. A winner equal to Players[1] shows "Player 1", and any
			// other winner shows "Player 2".
			if(m_gameResults.winner == Game.Instance.Players[1])
			{
				Debug.Log("WINNER 1");
				m_playerLabel.text = "Player 1";
			}
			else
			{
				Debug.Log("WINNER 2");
				m_playerLabel.text = "Player 2";
			}
			if (m_playerLabel)
			{
				m_playerLabel.gameObject.SetActive(true);
				// Alpha is snapped to 0 with a zero-length tween. AnimatePlayerLabel then fades it
				// to 1 over one second, after a two-second delay that matches the delay on the
				// message tween.
				TweenAlpha.Begin(m_playerLabel.gameObject, 0f, 0f);
				
				Invoke("AnimatePlayerLabel", 2.0f);
			}

			StrategyAudioManager.Instance.PlayResultClip(true);
		}
		else if(!m_gameResults.winner.IsAI && m_gameResults.winner.IsMe)
		{
			m_msg = m_msgs[0];
			m_ring1 = m_rings1[0];
			m_ring2 = m_rings2[0];
			
			StrategyAudioManager.Instance.PlayResultClip(true);
		}
		else
		{
			m_msg = m_msgs[1];
			m_ring1 = m_rings1[1];
			m_ring2 = m_rings2[1];
			
			StrategyAudioManager.Instance.PlayResultClip(false);
		}

		StrategyAudioManager.Instance.FadeIn(1.0f);
		// Everything starts invisible and tiny: message sprites (including inactive ones) and all
		// child widgets go to alpha 0, and ring sprites and the message shrink to 0.001 scale. The
		// two buttons move to x = -1000 and x = 1000 so their position tweens slide them in.
		UISprite[] sprites = m_msg.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite sprite in sprites)
		{
			sprite.alpha = 0.0f;
		}
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			widget.alpha = 0.0f;
		}
		sprites = m_ring1.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
		}
		sprites = m_ring2.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
		}

		m_msg.transform.localScale = new Vector3(0.001f, 0.001f, 1.0f);
		m_widgets[0].transform.localPosition = new Vector3(-1000, -105, -10);
		m_widgets[1].transform.localPosition = new Vector3(1000, -185, -10);
	}
	
	private void AnimatePlayerLabel()
	{
		TweenAlpha.Begin(m_playerLabel.gameObject, 1.0f, 1.0f);
	}

	/// <summary>
	/// Starts every opening animation at once and returns the button tween as this panel's open
	/// tweener.
	/// </summary>
	protected override UITweener TweenOnOpen()
	{
		AnimateOverlay();
		AnimateRing1();
		AnimateRing2();
		AnimateMessage();
		return AnimateButtons();
	}

	private void AnimateOverlay()
	{
		// Fades the overlay to 0.8 alpha over two seconds.
		TweenAlpha.Begin(m_overlay, 2.0f, 0.8f);
	}

	/// <summary>
	/// Each ring-1 sprite gets new TweenScale and TweenAlpha components. After a two-second delay
	/// it jumps from scale 250 to 2000 in 0.1 s while fading out over 0.3 s.
	/// </summary>
	private void AnimateRing1()
	{
		UISprite[] sprites = 
			m_ring1.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.alpha = 1.0f;
			TweenScale scaleTween = sprite.gameObject.AddComponent<TweenScale>();
			scaleTween.from = new Vector3(250.0f, 250.0f, 1.0f);
			scaleTween.to = new Vector3(2000.0f, 2000.0f, 1.0f);
			scaleTween.delay = 2.0f;
			scaleTween.duration = 0.1f;

			TweenAlpha fadeTween = sprite.gameObject.AddComponent<TweenAlpha>();
			fadeTween.from = 1.0f;
			fadeTween.to = 0.0f;
			fadeTween.delay = 2.0f;
			fadeTween.duration = 0.3f;
		}
	}

	/// <summary>
	/// Ring-2 sprites reuse a TweenScale already on the sprite. Its curve is rebuilt from two
	/// linear segments, so progress rises from 0 to 1.25 by t = 0.05 and settles back to 1 at t =
	/// 1. The middle key takes its in-tangent from the first segment and its out-tangent from the
	/// second, which keeps the sharp corner at 1.25.
	/// </summary>
	private void AnimateRing2()
	{
		UISprite[] sprites = 
			m_ring2.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.alpha = 1.0f;

			AnimationCurve firstAnimation = AnimationCurve.Linear(0, 0, 0.05f, 1.25f);
			AnimationCurve secondAnimation = AnimationCurve.Linear(0.05f, 1.25f, 1, 1);
			AnimationCurve scaleGraph = new AnimationCurve();
			Keyframe firstAnimationKey1 = new Keyframe(firstAnimation.keys[0].time, firstAnimation.keys[0].value, firstAnimation.keys[0].inTangent, firstAnimation.keys[0].outTangent);
			Keyframe firstAnimationKey2 = new Keyframe(secondAnimation.keys[0].time, secondAnimation.keys[0].value, firstAnimation.keys[1].inTangent, secondAnimation.keys[0].outTangent);
			Keyframe firstAnimationKey3 = new Keyframe(secondAnimation.keys[1].time, secondAnimation.keys[1].value, secondAnimation.keys[1].inTangent, secondAnimation.keys[1].outTangent);

			scaleGraph.AddKey(firstAnimationKey1);
			scaleGraph.AddKey(firstAnimationKey2);
			scaleGraph.AddKey(firstAnimationKey3);

			sprite.GetComponent<TweenScale>().animationCurve = scaleGraph;
			sprite.GetComponent<TweenScale>().Play(true);

			TweenAlpha fadeTween = sprite.gameObject.AddComponent<TweenAlpha>();
			fadeTween.from = 1.0f;
			fadeTween.to = 0.0f;
			fadeTween.delay = 2.0f;
			fadeTween.duration = 0.3f;

		}
	}

	private void AnimateMessage()
	{
		UISprite[] sprites = m_msg.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.alpha = 1.0f;
		}
		// The message grows from 0.001 to full scale in 0.1 s, after the same two-second delay as
		// the rings.
		TweenScale swordsTween = m_msg.AddComponent<TweenScale>();
		swordsTween.from = new Vector3(0.001f, 0.001f, 1.0f);
		swordsTween.to = new Vector3(1.0f, 1.0f, 1.0f);
		swordsTween.delay = 2.0f;
		swordsTween.duration = 0.1f;
	}

	/// <summary>
	/// Restores button alpha, then gives both existing TweenPosition components one shared curve.
	/// The curve reaches 1.1 at t = 0.9 and returns to 1 at t = 1, so the buttons slide past their
	/// target and settle back.
	/// </summary>
	private UITweener AnimateButtons()
	{
		UIWidget[] widgets = 
			m_widgets[0].GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			widget.alpha = 1.0f;
		}
		widgets = m_widgets[1].GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			widget.alpha = 1.0f;
		}

		AnimationCurve firstAnimation = AnimationCurve.Linear(0.0f,0.0f, 0.9f, 1.1f);
		AnimationCurve secondAnimation = AnimationCurve.Linear(0.9f, 1.1f, 1.0f, 1.0f);
		AnimationCurve positionGraph = new AnimationCurve();
		Keyframe firstAnimationKey1 = new Keyframe(firstAnimation.keys[0].time, firstAnimation.keys[0].value, firstAnimation.keys[0].inTangent, firstAnimation.keys[0].outTangent);
		Keyframe firstAnimationKey2 = new Keyframe(secondAnimation.keys[0].time, secondAnimation.keys[0].value, firstAnimation.keys[1].inTangent, secondAnimation.keys[0].outTangent);
		Keyframe firstAnimationKey3 = new Keyframe(secondAnimation.keys[1].time, secondAnimation.keys[1].value, secondAnimation.keys[1].inTangent, secondAnimation.keys[1].outTangent);

		positionGraph.AddKey(firstAnimationKey1);
		positionGraph.AddKey(firstAnimationKey2);
		positionGraph.AddKey(firstAnimationKey3);
		m_widgets[0].GetComponent<TweenPosition>().animationCurve = positionGraph;
		m_widgets[1].GetComponent<TweenPosition>().animationCurve = positionGraph;
		m_widgets[0].GetComponent<TweenPosition>().Play(true);
		m_widgets[1].GetComponent<TweenPosition>().Play(true);

		// The second button's tween is the one returned to TweenOnOpen.
		return m_widgets[1].GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Left empty, so the B button does nothing on this panel.
	/// </summary>
	protected override void OnBButton()
	{
	}
}

/*
 * Turn announcement overlay. Awake keeps one pair of message objects, online or offline. It builds
 * piecewise-linear easing curves for the messages' position tweens and the effect sprites'
 * position and scale tweens, then disables every tween. OnOpen picks the message for the current
 * team or player and colors the effect sprites blue or red. TweenOnOpen plays them all, the panel
 * closes itself once the open completes, and closing re-enables game input.
 */
using UnityEngine;

public class TurnPanel : UI
{		
	/// <summary>
	/// Entries 0 and 1 serve offline games and entries 2 and 3 online games; Awake destroys the
	/// unused pair.
	/// </summary>
	public GameObject[] m_msgs;
	private GameObject m_msg;
	
	public GameObject m_effects;
	private string m_particlePath;
		
	/// <summary>
	/// index1 and index2 hold the first and second entries of the kept pair.
	/// </summary>
	private int index1;
	private int index2;
			
	private void Awake()
	{
		if (Statics.GetGameType() == GameType.ONLINE)
		{
			Destroy(m_msgs[0].gameObject);
			Destroy(m_msgs[1].gameObject);
			m_msgs[0] = null;
			m_msgs[1] = null;
			index1 = 2;
			index2 = 3;
		}
		else
		{
			Destroy(m_msgs[2].gameObject);
			Destroy(m_msgs[3].gameObject);
			m_msgs[2] = null;
			m_msgs[3] = null;
			index1 = 0;
			index2 = 1;
		}
		
		// Maps tween time to progress: 0 to 0.49 in the first 15%, only to 0.51 over the next 70%,
		// then to 1 in the last 15%. The message rushes in, lingers near the middle, and rushes
		// out.
		AnimationCurve inSlide = AnimationCurve.Linear(0.00f, 0.00f,  0.15f, 0.49f);	
		AnimationCurve gtSlide = AnimationCurve.Linear(0.15f, 0.49f,  0.85f, 0.51f);
		AnimationCurve outSlide = AnimationCurve.Linear(0.85f, 0.51f,  1.00f, 1.00f);	
		
		AnimationCurve panelCurve = new AnimationCurve();		
		// Each joint takes its in-tangent from the end of the previous segment and its out-tangent
		// from the start of the next, so every piece stays linear.
		Keyframe kf1 = new Keyframe(inSlide.keys[0].time, inSlide.keys[0].value, inSlide.keys[0].inTangent, inSlide.keys[0].outTangent);
		Keyframe kf2 = new Keyframe(gtSlide.keys[0].time, gtSlide.keys[0].value, inSlide.keys[1].inTangent, gtSlide.keys[0].outTangent);
		Keyframe kf3 = new Keyframe(outSlide.keys[0].time, outSlide.keys[0].value, gtSlide.keys[1].inTangent, outSlide.keys[0].outTangent);
		Keyframe kf4 = new Keyframe(outSlide.keys[1].time, outSlide.keys[1].value, outSlide.keys[1].inTangent, outSlide.keys[1].outTangent);
		
		panelCurve.AddKey(kf1);
		panelCurve.AddKey(kf2);
		panelCurve.AddKey(kf3);
		panelCurve.AddKey(kf4);
		
		for (int i = index1; i < index1 + 2; i++)
		{	
			m_msgs[i].GetComponent<TweenPosition>().animationCurve = panelCurve;	
		}
		
		// The effects get a gentler curve: progress reaches 0.40 by 25% of the time and 0.60 by
		// 75%.
		inSlide = AnimationCurve.Linear(0.00f, 0.00f,  0.25f, 0.40f);	
		gtSlide = AnimationCurve.Linear(0.25f, 0.40f,  0.75f, 0.60f);
		outSlide = AnimationCurve.Linear(0.75f, 0.60f,  1.00f, 1.00f);
			
		panelCurve = new AnimationCurve();
		kf1 = new Keyframe(inSlide.keys[0].time, inSlide.keys[0].value, inSlide.keys[0].inTangent, inSlide.keys[0].outTangent);
		kf2 = new Keyframe(gtSlide.keys[0].time, gtSlide.keys[0].value, inSlide.keys[1].inTangent, gtSlide.keys[0].outTangent);
		kf3 = new Keyframe(outSlide.keys[0].time, outSlide.keys[0].value, gtSlide.keys[1].inTangent, outSlide.keys[0].outTangent);
		kf4 = new Keyframe(outSlide.keys[1].time, outSlide.keys[1].value, outSlide.keys[1].inTangent, outSlide.keys[1].outTangent);
		
		panelCurve.AddKey(kf1);
		panelCurve.AddKey(kf2);
		panelCurve.AddKey(kf3);
		panelCurve.AddKey(kf4);
				
		UISprite[] spr = m_effects.GetComponentsInChildren<UISprite>();
		foreach ( UISprite sprite in spr)
		{	
			sprite.gameObject.GetComponent<TweenPosition>().animationCurve = panelCurve;	
		}
			
		// The scale curve has two pieces: 20% of the change in the first quarter, the rest over
		// the remaining time.
		inSlide = AnimationCurve.Linear(0.00f, 0.00f,  0.25f, 0.20f);	
		outSlide = AnimationCurve.Linear(0.25f, 0.20f,  1.00f, 1.00f);
			
		panelCurve = new AnimationCurve();
		kf1 = new Keyframe(inSlide.keys[0].time, inSlide.keys[0].value, inSlide.keys[0].inTangent, inSlide.keys[0].outTangent);
		kf2 = new Keyframe(outSlide.keys[0].time, outSlide.keys[0].value, inSlide.keys[1].inTangent, outSlide.keys[0].outTangent);
		kf3 = new Keyframe(outSlide.keys[1].time, outSlide.keys[1].value, outSlide.keys[1].inTangent, outSlide.keys[1].outTangent);
		
		panelCurve.AddKey(kf1);
		panelCurve.AddKey(kf2);
		panelCurve.AddKey(kf3);
				
		foreach ( UISprite sprite in spr)
		{	
			sprite.gameObject.GetComponent<TweenScale>().animationCurve = panelCurve;	
		}
		
		// Every tween starts disabled, so nothing plays until TweenOnOpen.
		UITweener[] comps = gameObject.GetComponentsInChildren<UITweener>();
		foreach (UITweener comp in comps)
		{
			comp.enabled = false;
		}
	}
	
	protected override void OnOpen()
	{
		base.OnOpen();

		// Hides both kept messages so only the chosen one shows.
		for (int i = index1; i < index1 + 2; i++)
		{	
			m_msgs[i].SetActive(false);
		}
		
		if (Game.Instance as OnlineMultiplayerGame == null)
		{
			// The team value offset by index1 - 1 picks the message: a team value of 1 selects
			// entry index1, and 2 selects the next entry.
			m_msg = m_msgs[Game.Instance.CurrentTeam + index1 - 1];
			
			UISprite[] spr = m_effects.GetComponentsInChildren<UISprite>();
				
			foreach (UISprite sprite in spr)
			{	
				// The blue team gets blue effect colors; any other team gets red.
				if (Game.Instance.CurrentTeam == TEAM.BLUE)
				{
					sprite.gameObject.GetComponent<TweenColor>().from = new Color(0f, 0.40f, 1f, 1f);
					sprite.gameObject.GetComponent<TweenColor>().to = new Color(0.40f, 0.86f, 1f, 1f);
				}
				else
				{
					sprite.gameObject.GetComponent<TweenColor>().from = new Color(0.6f, 0f, 0f, 1f);
					sprite.gameObject.GetComponent<TweenColor>().to = new Color(1f, 0f, 0f, 1f);
				}
			}
		}
		else if (Game.Instance.CurrentPlayer.IsMe)
		{
			m_msg = m_msgs[index1];
						
			UISprite[] spr = m_effects.GetComponentsInChildren<UISprite>();
			
			foreach (UISprite sprite in spr)
			{	
				sprite.gameObject.GetComponent<TweenColor>().from = new Color(0f, 0.40f, 1f, 1f);
				sprite.gameObject.GetComponent<TweenColor>().to = new Color(0.40f, 0.86f, 1f, 1f);
			}
		}
		else
		{
			m_msg = m_msgs[index2];
					
			UISprite[] spr = m_effects.GetComponentsInChildren<UISprite>();
			
			foreach (UISprite sprite in spr)
			{	
				sprite.gameObject.GetComponent<TweenColor>().from = new Color(0.60f, 0f, 0f, 1f);
				sprite.gameObject.GetComponent<TweenColor>().to = new Color(1f, 0f, 0f, 1f);
			}

		}
		
		m_msg.SetActive(true);
	
		UITweener[] comps = m_msg.GetComponentsInChildren<UITweener>();
		foreach (UITweener comp in comps)
		{
			// Reset rewinds the tweens so each opening replays from the start.
			comp.Reset();
		}
		
		comps = m_effects.GetComponentsInChildren<UITweener>();
		foreach (UITweener comp in comps)
		{
			comp.Reset();
		}
		
	}
	
	protected override UITweener TweenOnOpen()
	{			
		// Awake disabled this tween, so it is re-enabled before playing forward.
		m_msg.GetComponent<TweenPosition>().enabled = true;
		m_msg.GetComponent<TweenPosition>().Play(true);	
		
		foreach ( UISprite sprite in m_effects.GetComponentsInChildren<UISprite>())
		{
			sprite.gameObject.GetComponent<TweenPosition>().Play(true);	
			sprite.gameObject.GetComponent<TweenScale>().Play(true);	
			sprite.gameObject.GetComponent<TweenColor>().Play(true);	
		}
			
		// The message tween is returned as the one that marks the open as finished.
		return m_msg.GetComponent<TweenPosition>();
	}
	
	public override void OnOpenComplete()
	{		
		base.OnOpenComplete();
		
		// The overlay closes itself as soon as its open completes.
		Close();
	}
	
	protected override void OnClose()
	{
		Game.Instance.allowInput = true;
	}
}

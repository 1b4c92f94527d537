/*
 * Drives background sprite alpha from a scroll bar. On the title screen both sprites are hidden
 * when barSize reaches 1 and shown otherwise, and m_prevAlpha skips repeated writes. Elsewhere,
 * m_sprite copies the scroll bar's alpha.
 */
using UnityEngine;

public class RealBackgroundAlphaController : MonoBehaviour 
{
	public UIScrollBar 		m_scrollBar;
	public UISprite			m_sprite;
	private UISprite		m_thisSprite;
	public bool				m_bInTitleScreen = false;
	
	private float m_prevAlpha = .5f;
	
	private float m_delay = .01f;
		
	// Use this for initialization
	void Start () 
	{
		if( m_bInTitleScreen == true )
		{
			m_thisSprite = GetComponent<UISprite>();	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_bInTitleScreen == true )
		{
			if( m_scrollBar.barSize >= 1.0f )
			{
				if( m_prevAlpha == 0 )
					return;
				m_sprite.alpha 		= 0;
				m_thisSprite.alpha 	= 0;
				m_prevAlpha			= 0;
			}
			else
			{
				if( m_prevAlpha == 1 )
					return;
				m_sprite.alpha 		= 1;
				m_thisSprite.alpha 	= 1;
				m_prevAlpha			= 1;		
			}
		}
		else
		{
			// m_delay starts at 0.01 and drops by 0.02, so the copy can only happen on the first
			// Update. After that m_delay is negative and this branch stops running.
			if ( m_delay >= 0 )
			{
				m_delay -= (0.02f);
				
				if ( m_prevAlpha != m_scrollBar.alpha && m_delay <= 0 )
				{
					m_prevAlpha = m_scrollBar.alpha;
					m_sprite.alpha = m_prevAlpha;
				}
			}
		}
	}
}

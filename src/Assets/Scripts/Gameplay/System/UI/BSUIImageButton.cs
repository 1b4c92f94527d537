/*
 * Image button that keeps its panel's gamepad selection in step with touch. A press unselects the
 * panel's current widget and makes this one selected, and a release restores the normal sprite and
 * clears the panel selection to index 0.
 */
using UnityEngine;

public class BSUIImageButton : UIImageButton 
{
	public UI m_uiPanel;
	
	protected override void OnPress(bool pressed)
	{
		if( m_uiPanel != null )
		{	
			if( m_uiPanel.m_selectedWidget != null )
			{
				m_uiPanel.UnselectWidget(m_uiPanel.m_selectedWidget);
			}
			if( isEnabled && target != null )
			{
				m_uiPanel.m_selectIndex = m_uiPanel.m_activeWidgets.IndexOf(gameObject);
				m_uiPanel.m_selectedWidget = this.gameObject;
			}
		}		
		
		if( pressed )
		{
			// Use the "pressed" sprite
			
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
		{
			// Back to normal sprite
			UpdateImage();
			if( m_uiPanel != null )
			{
				m_uiPanel.m_selectedWidget = null;
				m_uiPanel.m_selectIndex = 0;
			}
		}
	}
}

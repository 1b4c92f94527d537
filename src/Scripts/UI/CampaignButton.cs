/*
 * Restyles a campaign map coin button: sets its normal sprite and turns its clicks and collider on
 * or off together.
 */
using UnityEngine;

public class CampaignButton : MonoBehaviour
{
	public int m_level;
	public string m_title;
	public string m_desc;
	
	private UIImageButton m_imgBtn;
	
	public void UpdateCoin(int p_campIdx, string p_normalSprite, bool p_enabled)
	{
		m_imgBtn = GetComponent<BSUIImageButton>();
			
		m_imgBtn.normalSprite = p_normalSprite;
		m_imgBtn.isEnabled = p_enabled;
		m_imgBtn.collider.enabled = p_enabled;
		m_imgBtn.enabled = true;
	}
}

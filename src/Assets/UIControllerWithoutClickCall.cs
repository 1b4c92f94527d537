/*
 * Closes each listed UI, then opens m_toOpen once the last one's close duration plus 0.1 seconds
 * has passed; with nothing to close, it opens immediately.
 */
using UnityEngine;

public class UIControllerWithoutClickCall : MonoBehaviour 
{
	public UI[] 	m_toClose;
	
	public UI m_toOpen;

	private UITweener m_tweener;
	
	public void CloseUI()
	{
		if(m_toClose.Length > 0)
		{
			for(int a = 0; a < m_toClose.Length ; a++)
			{
				m_toClose[a].Close();
				
				if(a == m_toClose.Length -1)
				{
					Invoke("ShowUI", m_toClose[a].m_closeDuration + 0.1f);
				}
			}
		}
		else
		{
			ShowUI();
		}
	}
	
	private void ShowUI()
	{
		if(m_toOpen != null)
		{
			m_toOpen.Open();
		}
	}
}

/*
 * On click, this closes every UI in m_toClose. It opens m_toOpen after the last one's
 * m_closeDuration plus 0.1 seconds, or at once if the array is empty.
 */
using UnityEngine;

public class MatchSettingUiController : MonoBehaviour 
{
	public UI 	  []	m_toClose;
	public UI			m_toOpen;
	
	private UITweener m_tweener;	
	public void OnClick()
	{
		CloseUI();
	}
	
	private void CloseUI()
	{
		if(m_toClose.Length > 0 )
		{
			for(int i=0; i<m_toClose.Length; i++)
			{
				m_toClose[i].Close();
				if( i == m_toClose.Length-1 )
				{
					Invoke("ShowUI", m_toClose[i].m_closeDuration + 0.1f);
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

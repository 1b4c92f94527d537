using UnityEngine;

public class StrategyPanel : UI
{
	/// <summary>
	/// This runs once in Awake, so a controller connected later does not bring the resume button
	/// back.
	/// </summary>
	void Awake()
	{
		//resume is 8th wiget in childern so i given index to it
		//if controller not connected it remove resume button from strategypanel
		m_bBypassControllerRestriction=true;
		if(Controller.ControllerCount() <= 0)
		{
			int indexOfResume = 7;
			GameObject resumedWiget = m_widgets[indexOfResume];
			resumedWiget.SetActive(false);
			
		}
	}
}

/*
 * The quit panel, which sets m_bBypassControllerRestriction on wake.
 */
using UnityEngine;

public class QuitPanel : UI
{

	void Awake()
	{
		m_bBypassControllerRestriction = true;
	}
}

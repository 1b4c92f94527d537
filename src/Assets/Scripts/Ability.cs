using System;

[Serializable]
public class Ability {
	public string 	m_Name 			= "Ability";
	public Target 	m_Target;
	
	/// <summary>
	/// Hero reads this by ability name: it is a fraction for multipliers and a flat amount for
	/// heals and resources.
	/// </summary>
	public float 	m_Effect 		= .25f;
	public float 	m_SecondaryEffect;
	public float 	m_TertiaryEffect;
	
	public int 		m_Duration 		= 1;
	public int 		m_Range 		= 2;
	
	public string 	m_description 	= "x% to Target";
	public string 	m_icon 			= "icon_hero";
	
	public bool		m_Passive		= false;
	
	public enum Target {
		Friendly, 		// All friendly units
		AdjFriendly,	// Units within a radius
		Enemies,		// All enemy territory
		Building,		// All buildings
		Self			// Self
	}
}

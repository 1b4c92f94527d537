using UnityEngine;

/// <summary>
/// This only holds widget references and has no behaviour of its own.
/// </summary>
public class AbilityEntry : MonoBehaviour
{
	public UILabel m_name;	//Ability name
	public UILabel m_description;	//Ability description
	public UISprite m_icon;	//Ability icon
}

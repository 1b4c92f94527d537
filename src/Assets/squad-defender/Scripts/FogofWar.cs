/*
 * Each frame, sends the fog material the positions of the current team's troops, 5 units back
 * along z. At most the first three matches are written, to _unit1_pos through _unit3_pos. Troops
 * are collected once in Start.
 */
using UnityEngine;

public class FogofWar : MonoBehaviour {

	
	private Troop[] m_Units;
	
	// Use this for initialization
	void Start () {
		m_Units = FindObjectsOfType(typeof(Troop)) as Troop[];
	}
	
	// Update is called once per frame
	void Update () {
		CalcFog();		
	}

	public void CalcFog(){
		int uCount = 0;
		
		foreach( Troop unit in m_Units )
		{
			if(Game.Instance.CurrentTeam == unit.Team)
			{
				switch( uCount )
				{
					case 0: renderer.material.SetVector( "_unit1_pos", new Vector4(unit.transform.position.x, unit.transform.position.y, unit.transform.position.z - 5.0f, 1) ); break;
					case 1: renderer.material.SetVector( "_unit2_pos", new Vector4(unit.transform.position.x, unit.transform.position.y, unit.transform.position.z - 5.0f, 1) ); break;
					case 2: renderer.material.SetVector( "_unit3_pos", new Vector4(unit.transform.position.x, unit.transform.position.y, unit.transform.position.z - 5.0f, 1) ); break;	
				}
				
				uCount++;
			}
		}
	}
}

/*
 * Lays out a hex grid of fog tiles under this object and keeps per-player fog data in static
 * arrays that the static methods share. CalcFog clears tiles near a unit and marks them in that
 * player's per-turn array. SaveFogState copies those marks into the player's explored array.
 * ResetFog re-covers the map and reveals only what that player explored. A tile seen by CalcFog is
 * remembered only if SaveFogState runs before the next ResetFog, because ResetFog sets every
 * per-turn mark back to true.
 */
using UnityEngine;

public class FogMaker : MonoBehaviour
{	
	
	public GameObject m_fogTiles;
	public static GameObject[] m_fog = null;
	public int m_length;
	public int m_width;
	public float m_xPos;
	public float m_zPos;
	public bool m_bStartWithOffset;
	public static bool[] m_fogState1;
	public static bool[] m_fogState2;
	public static bool[] m_State1;
	public static bool[] m_State2;
	public static bool m_isFogOn;
	
	
	private float xOffset = 2.2f, yOffset = 1.8f, evenOffset = 1.2f;
	
	void Awake()
	{
		yOffset = 1.875f;
		// Hex spacing for 2.5-unit tiles: columns about 2.165 apart, alternate rows shifted by
		// half that (about 1.083), and rows 1.875 apart.
		xOffset = Mathf.Sqrt(3.0f)/2 * 2.5f;
		evenOffset = xOffset/2;
		
		if(Game.Instance as CampaignGame){
			m_isFogOn = Profile.IsFogOfWarEnabled(true);
		} else {
			m_isFogOn = Profile.IsFogOfWarEnabled(false);
		}
		
		// With fog off, the object is deactivated and no arrays are made; every static method then
		// returns early on m_isFogOn.
		if(!m_isFogOn){
			gameObject.SetActive(false);
			return;
		}
		
		m_fog = new GameObject[m_width * m_length];
		m_fogState1 = new bool[m_width * m_length];
		m_fogState2 = new bool[m_width * m_length];
		
		// These arrays have a fixed size and are indexed by tile number, so the grid may hold at
		// most 5000 tiles.
		m_State1 = new bool[5000];
		m_State2 = new bool[5000];
		
		SummonTheFog();
	}
	
	public static void CalcFog(Unit unit, int VisionRange, int player){
		if (!m_isFogOn){ return; }
		
		for( int i = 0; i < m_fog.Length; ++i )
		{
			if(Vector3.Distance(unit.transform.position, m_fog[i].transform.position) < VisionRange) {
				m_fog[i].gameObject.GetComponent<Animator>().SetBool("fog", false);
				// Player 1 marks m_State1; any other value marks m_State2.
				if(player == 1){
					m_State1[i] = false;
				}else{
					m_State2[i] = false;
				}
			}
		}
	}		
	
	public static void SaveFogState(int player){
		if(!m_isFogOn){ return; }
		
		for( int i = 0; i < m_fog.Length; ++i )
		{
			if(player == 1 && !m_State1[i])
			{
				m_fogState1[i] = false;
			}else if(player == 2 && !m_State2[i]){
				m_fogState2[i] = false;	
			}	
		}
	}

	public static void ResetFog(int player)
	{
		if(!m_isFogOn){ return; }
		
		for( int i = 0; i < m_State1.Length; ++i )
		{
			m_State1[i] = true;
			m_State2[i] = true;
		}
		
		for( int i = 0; i < m_fog.Length; ++i )
		{
			m_fog[i].gameObject.GetComponent<Animator>().SetBool("fog", true);
			if(player == 1 && !m_fogState1[i])
			{
				m_fog[i].gameObject.GetComponent<Animator>().SetBool("fog", false);
			}else if(player == 2 && !m_fogState2[i]){
				m_fog[i].gameObject.GetComponent<Animator>().SetBool("fog", false);		
			}
		}
	}

	private void SummonTheFog()
	{
		// With m_bStartWithOffset set, the even rows (starting with the first) are shifted right;
		// otherwise the odd rows are. A tile's index is row * m_width + column.
		int pattern = m_bStartWithOffset ? 0 : 1;
		int counter = 0;
		
		for( int j = 0; j < m_length; ++j )
		{
			for ( int i = 0; i < m_width; ++i )
			{
				m_fog[counter] = Instantiate(m_fogTiles, new Vector3(i*xOffset, 0.1f, j*yOffset), Quaternion.identity) as GameObject;
				m_fogState1[counter] = true;
				m_fogState2[counter] = true;
			
				if(j % 2 == pattern)
				{
					m_fog[counter].transform.position += new Vector3(evenOffset, 0, 0);
				}
				
				m_fog[counter].name = "Fog " + counter;
				m_fog[counter].transform.parent = transform;
				m_fog[counter].transform.position += new Vector3(m_xPos, 0, m_zPos);
				counter++;
			}
		}
	}
}

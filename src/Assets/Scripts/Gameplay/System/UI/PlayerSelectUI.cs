using UnityEngine;

public class PlayerSelectUI : MonoBehaviour {
	
	Vector3 originalPos;
	// Use this for initialization
	void Start () {
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SelectFaction(GameObject faction)
	{
		transform.position = faction.transform.position;
		// The offset is applied in local space after snapping to the faction's world position.
		transform.localPosition += new Vector3(-5, 25, 0);
		Debug.Log("WTF");
	}
	public void DeselectFaction()
	{
		transform.position = originalPos;
	}
}

using UnityEngine;

public class MoveUIPCVersion : MonoBehaviour {
	public bool disable = false;
    public bool changePosition = false;
	public Vector3 newPosition = Vector3.zero;
	// Use this for initialization
	void Awake () {		
		if(Statics.GetGameType()
			== Statics.GameType.CAMPAIGN ||
        	Statics.GetGameType() == Statics.GameType.SKIRMISH )
		{
			if(disable)
			gameObject.SetActive(!disable);
			
			if(changePosition)
			{
				transform.localPosition = new Vector3(newPosition.x,newPosition.y,newPosition.z);
			}
		}
	}
}

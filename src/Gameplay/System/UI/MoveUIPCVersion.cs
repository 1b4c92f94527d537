/*
 * On Awake in Campaign or Championship games, this optionally deactivates the object and
 * optionally moves it to newPosition. Other game types leave it untouched.
 */
using UnityEngine;

public class MoveUIPCVersion : MonoBehaviour {
	public bool disable = false;
    public bool changePosition = false;
	public Vector3 newPosition = Vector3.zero;
	// Use this for initialization
	void Awake () {		
		if(Statics.GetGameType()
			== GameType.Campaign ||
        	Statics.GetGameType() == GameType.Championship )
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

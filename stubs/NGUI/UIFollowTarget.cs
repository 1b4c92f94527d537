// Stand-in for NGUI's UIFollowTarget: each frame places the widget over its target (seen by gameCamera) in the UI
// camera's space, then calls OnUpdate(isVisible), which the game's followers override.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	protected Transform mTrans;

	void Awake()
	{
		mTrans = transform;
	}

	void Update()
	{
		if (target == null || gameCamera == null || uiCamera == null)
		{
			return;
		}
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool isVisible = pos.z > 0f && pos.x >= 0f && pos.x <= 1f && pos.y >= 0f && pos.y <= 1f;
		if (isVisible)
		{
			mTrans.position = uiCamera.ViewportToWorldPoint(pos);
		}
		OnUpdate(isVisible);
	}

	protected virtual void OnUpdate(bool isVisible)
	{
	}
}

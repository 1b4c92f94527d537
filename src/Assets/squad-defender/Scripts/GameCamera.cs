/*
 * Moves and zooms the orthographic game camera in two exclusive modes: easing toward a clamped
 * point set by MoveTo, MoveBy or MoveToTile, or tracking a transform set by FollowObject or a
 * centered MoveToTile. Each LateUpdate eases the position and orthographic size, and raises
 * OnMoveComplete while within 0.1 units of the target point. Ground positions come from raycasts
 * against the Decal0 layer. Instance is assigned in Start, so it is unset before then.
 */
using UnityEngine;
using Prime31;

public class GameCamera : MonoBehaviour
{
	public static GameCamera Instance;
	public event System.Action OnMoveComplete;
	
	private Vector3 m_targetPosition;
	private bool m_isFollowingTarget = false;
	
	private Transform m_targetObject;
	private bool m_isFollowingObject = false;
	
	private float m_targetSize = 6.5f;
	public float m_maxSize = 13;
	public float m_minSize = 3.25f;
	
	public float topOffset = 41.5f;
	public float bottomOffset = 25.5f;
	public float rightOffset = 27.75f;
	public float leftOffset = 25;
	
	
	public float targetSize
	{
		get { return m_targetSize; }
		set
		{ 
			m_targetSize = value;
			if(m_targetSize > m_maxSize)
			{
				m_targetSize = m_maxSize;
			}
			
			if(m_targetSize < m_minSize)
			{
				m_targetSize = m_minSize;
			}
		}
	}
		
	private float m_speed = 10.0f;
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}
	
	void LateUpdate ()
	{
		if(m_isFollowingTarget)
		{
			// The lerp factor is m_speed * deltaTime: at speed 10 and 60 fps, each frame covers
			// about a sixth of the remaining gap.
			transform.position = Vector3.Lerp(transform.position, m_targetPosition, m_speed*Time.deltaTime);
			
			if((transform.position - m_targetPosition).magnitude <= 0.1f)
			{
				m_isFollowingTarget = false;
			}
		}
		
		if(m_targetObject && m_isFollowingObject)
		{
			// Finds the ground point under the screen centre, then slides horizontally by its
			// offset from the tracked object.
			int decalLayer = 1 << LayerMask.NameToLayer("Decal0");
			Ray ray = camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, decalLayer))
			{
				Vector3 targetVec = m_targetObject.position - hit.point;
				targetVec.y = 0;
				transform.position = Vector3.Lerp(transform.position, transform.position + targetVec, m_speed*Time.deltaTime);
				// Keeping the target point on the object lets the arrival check below work while
				// following.
				m_targetPosition = transform.position + targetVec;
			}
		}
		
		if((transform.position - m_targetPosition).magnitude <= 0.1f)
		{
			OnMoveComplete.fire();
		}
		
		camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetSize, 10*Time.deltaTime);
	}
	
	public void MoveBy(Vector3 p_moveBy)
	{
		MoveTo(transform.position + p_moveBy);
	}
	
	public void MoveTo(Vector3 p_moveTo)
	{
		m_isFollowingTarget = true;
		m_isFollowingObject = false;
		
		m_targetPosition = p_moveTo;
		
		GameObject ga = GameObject.FindGameObjectWithTag("plane-terrain");
		if(!ga){
			// The target and mode are already set at this point, so without the plane the point is
			// used unclamped.
			Debug.LogError ("Cannot Find Object with tag: plane-terrain");
			return;
		}
		
		// Clamps to bounds around the plane-terrain object. With the default offsets and the plane
		// at the origin, x stays in [-54, 52.25] and z in [-85.5, 6.5].
		if(m_targetPosition.x <= ga.transform.position.x-79 + leftOffset)
		{
			m_targetPosition.x = ga.transform.position.x-79 + leftOffset;
		}
		
		if(m_targetPosition.x >= ga.transform.position.x+80 - rightOffset)
		{
			m_targetPosition.x = ga.transform.position.x+80 - rightOffset;
		}
		
		if(m_targetPosition.z <= ga.transform.position.z-111 + bottomOffset)
		{
			m_targetPosition.z = ga.transform.position.z-111 + bottomOffset;
		}

		if(m_targetPosition.z >= ga.transform.position.z+48 - topOffset)
		{
			m_targetPosition.z = ga.transform.position.z+48 - topOffset;
		}
	}
	
	public void FollowObject(Transform p_transform)
	{
		m_isFollowingTarget = false;
		m_isFollowingObject = true;
		m_targetObject = p_transform;
	}
	
	public void MoveToTile(TileNode p_tile, bool p_centered=false)
	{
		if( p_tile == null )
		{ return; }
		
		int decalLayer = 1 << LayerMask.NameToLayer("Decal0");
		
		if(p_centered)
		{
			FollowObject(p_tile.transform);
		}
		else
		{
		
			float x2 = 0, z2 = 0;
			float z0 = 0;
			float x0 = z0;

			const float offset = 0.3f;
			// The ground under 30% and 70% of the screen size marks the inner view rectangle.
			Vector3 vec3v0 = new Vector3(Screen.width*offset, Screen.height*offset, 0);
			Vector3 vec3v2 = new Vector3(Screen.width-Screen.width * offset, Screen.height-Screen.height * offset, 0);
			
			Ray ray0 = Camera.main.ScreenPointToRay(vec3v0);
			Ray ray2 = Camera.main.ScreenPointToRay(vec3v2);
	
			RaycastHit hit;
			
			if(Physics.Raycast(ray0, out hit, Mathf.Infinity, decalLayer))
			{
				z0 = hit.point.z;
				x0 = hit.point.x;
			}
			
			if(Physics.Raycast(ray2, out hit, Mathf.Infinity, decalLayer))
			{
				z2 = hit.point.z;
				x2 = hit.point.x;
			}
			
			Rect scrn = new Rect(x0, z0, Mathf.Abs(x2-x0), Mathf.Abs(z2-z0));
			Vector2 nodePos = new Vector2(p_tile.transform.position.x, p_tile.transform.position.z);
			
			if(!scrn.Contains(nodePos))
			{
				float xV = 0;
				float zV = 0;
				
				// Moves only by the overshoot on each axis: with x0 = 10, x2 = 30 and the tile at
				// x = 35, the camera moves 5 units right.
				if(nodePos.x > x2)
				{
					xV = nodePos.x - x2;
				}
				
				if(nodePos.x < x0)
				{
					xV = nodePos.x - x0;
				}
				
				if(nodePos.y > z2)
				{
					zV =  nodePos.y - z2;
				}
				
				if(nodePos.y < z0)
				{
					zV = nodePos.y - z0;
				}
				
				Vector3 vec3Res = new Vector3(xV, 0, zV);
				MoveBy(vec3Res);
			}
		}
		
	}
	
	public void SetSpeed( float p_speed )
	{
		m_speed = p_speed;
	}
}

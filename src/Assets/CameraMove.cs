/*
 * A component that only carries a public allowInput flag for other scripts.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public bool allowInput;
}

// Stand-in for NGUI's UIRoot: marks the root of the NGUI hierarchy; there is no screen to scale to.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

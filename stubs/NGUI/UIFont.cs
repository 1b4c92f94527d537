// Stand-in for NGUI's UIFont: a font asset that labels refer to; no glyphs are kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

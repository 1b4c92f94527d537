/*
 * A component with no members of its own, so it adds nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class Aura : MonoBehaviour
{
}

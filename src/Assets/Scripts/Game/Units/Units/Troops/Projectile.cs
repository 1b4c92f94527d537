/*
 * Declares no fields or methods; as a MonoBehaviour it can still sit on a GameObject.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
}

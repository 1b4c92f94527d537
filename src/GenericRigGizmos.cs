/*
 * Holds inspector settings for drawing a rig: joint size, a color threshold, toggles for the
 * skeleton, joints and world orientation, a starting transform, and the transforms and names to
 * skip.
 */
using UnityEngine;

namespace AnimationTool {

	public class GenericRigGizmos : MonoBehaviour {
		
		/// <summary>
		/// Range only bounds the inspector slider to 0.01 to 0.05; code can still assign values
		/// outside it.
		/// </summary>
		[Range(0.01f, 0.05f)]
		[SerializeField]
		private float m_jointScale = 0.02f;
		[Range(0.1f, 2f)]
		[SerializeField]
		private float m_colorThreshold = 0.1f;
		/// <summary>
		/// These fields are protected, so subclasses can read the toggles and lists directly.
		/// </summary>
		[SerializeField]
		protected bool m_bEnableSkeleton;
		[SerializeField]
		protected bool m_bEnableJoints;
		[SerializeField]
		protected bool m_bEnableWorldOrientation;
		
		[SerializeField]
		protected Transform m_transformStart;
		[SerializeField]
		protected Transform[] m_transformIgnore;
		[SerializeField]
		protected string[] m_nameIgnore;
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; }
		public int maxParticles { get; set; }
		public float emissionRate { get; set; }
	}
}

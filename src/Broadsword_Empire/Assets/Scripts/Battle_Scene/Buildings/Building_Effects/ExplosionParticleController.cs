/*
 * Scales the emission rate and particle cap of every child particle system by one factor.
 */
using UnityEngine;

public class ExplosionParticleController : MonoBehaviour
{
	public void SetIntensity(float p_intensity)
	{
		foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			// This multiplies the current values, so calls compound: 0.5 applied twice leaves a
			// quarter.
			particles.emissionRate *= p_intensity;
			particles.maxParticles = Mathf.RoundToInt(particles.maxParticles * p_intensity);
		}
	}
}

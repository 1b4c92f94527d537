/*
 * Plays a building explosion made of sound, debris, explosion and flame particles, a light flash,
 * a white camera fade and a shake of the attacker camera. Full destruction and intensity scale
 * these effects. Awake creates the debris child once and switches the light off. Each Explode
 * replaces earlier particles, and ResetExplosion switches the light off and rearms the debris
 * m_duration seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildingExplosion : MonoBehaviour {
    // Animation constants.
    private const int	m_duration	= 10;
	
    // Building explosion variables.
    [SerializeField]
    private GameObject			m_explosionPrefab;
	
    [SerializeField]
    private GameObject			m_flamePrefab;

    [SerializeField]
    private GameObject			m_explodingDebrisPrefab;

    [SerializeField]
    private Light				m_light;
	
    // Explosion sprites.
    [SerializeField]
    private Texture2D			m_whiteTexture;
	
	[SerializeField]
	private List<AudioClip> m_audioClip;
	
    // Instance explosion assets variables.
    private GameObject			m_explosion;
    private GameObject			m_flame;
    private ExplodingDebris		m_explodingDebris;


    void Awake()
    {
        // Create the explosive debris.
        GameObject explodingDebris = Instantiate(m_explodingDebrisPrefab) as GameObject;
        explodingDebris.transform.parent = transform;
        explodingDebris.transform.localPosition = Vector3.zero;
        m_explodingDebris = explodingDebris.GetComponent<ExplodingDebris>();

        // Deactivate the explosion light.
        m_light.intensity = 0;
    }

    public void Explode(bool p_bFullDestruction = false, float p_intensity = 1f)
    {
       
		// Destroy eventual explosions that are already playing.
        if (m_explosion != null) 
		{
			Destroy(m_explosion);
		} 
		if (m_flame != null)
		{
			Destroy(m_flame);
		}

		// Play the explosion sound.
		if (PlayerPrefs.GetInt("S.Sound", 1) > 0) 
		{
			// Index 1 is the full-destruction sound and index 0 the normal one, so m_audioClip
			// needs two entries. Sound plays unless the S.Sound preference is 0 or less, and it
			// defaults to on.
			audio.clip = m_audioClip[p_bFullDestruction ? 1 : 0];
			audio.Play();
		}
		
		// Activate the explosive debrises.
        m_explodingDebris.Rearm();
        // Rearm comes first so the debris can explode again after an earlier blast.
        m_explodingDebris.Explode(p_intensity);
      
		// Initiate particle effects.
		m_explosion	= InstantiatePrefabParticle(m_explosionPrefab);
		m_flame		= InstantiatePrefabParticle(m_flamePrefab);
        Debug.Log("Explosion Intensity: " + p_intensity);
        m_explosion.GetComponent<ExplosionParticleController>().SetIntensity(p_intensity);
        m_flame.GetComponent<ExplosionParticleController>().SetIntensity(p_intensity);

        // Activate light.
        m_light.intensity = p_bFullDestruction ? 2.5f : 1.5f;

        // Camera white flash.
        iTween.CameraFadeAdd(m_whiteTexture);
        iTween.CameraFadeFrom(iTween.Hash("amount", 0.4f, "time", 2.5f, "easetype", iTween.EaseType.easeOutCubic));
        GameObject cam = GameObject.Find("Attacker Cam");
        // The shake happens only when an object named Attacker Cam exists. Full destruction shakes
        // harder and longer: 0.5 for 2.5 seconds, against 0.3 for 1 second.
        if (cam)
            iTween.ShakePosition(cam, iTween.Hash("amount", Vector3.one * (p_bFullDestruction ? 0.5f : 0.3f), "time", p_bFullDestruction ? 2.5f : 1f, "easetype", iTween.EaseType.easeInOutQuint));
        
		// Start reset explosion.
        StopAllCoroutines();
        // Stopping coroutines first makes a repeat explosion restart the 10-second reset, so an
        // older reset cannot turn the light off early.
        StartCoroutine(ResetExplosion());
    }

    private GameObject InstantiatePrefabParticle(GameObject p_gameObject)
    {
        // Create new prefab explosion.
        GameObject explosion	= Instantiate(p_gameObject) as GameObject;
        explosion.transform.parent			= transform;
        explosion.transform.localPosition	= Vector3.zero;
        // Each instance removes itself after m_duration seconds, the same time ResetExplosion
        // waits.
        Destroy(explosion, m_duration); // This is used since it's a very costly process.
        return explosion;
    }

    IEnumerator ResetExplosion()
    {
        yield return new WaitForSeconds(m_duration);
        m_light.intensity = 0;
        m_explodingDebris.Rearm();
    }
}

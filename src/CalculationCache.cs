/*
 * Caches, for each start-target pair, the horizontal velocity components and two vertical factors
 * of a projectile arc. This lets repeated shots between the same points reuse one entry. A
 * scene-wide instance set in Awake holds a list that is searched linearly. Once a pair is stored,
 * the firing time and height it was first built with stay with it until emptyProjectilesCache
 * clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalculationCache : MonoBehaviour {

	public static CalculationCache instance;

	/// <summary>
	/// Awake resets this to 250, overriding any inspector value. Once the limit is reached, new
	/// entries are still computed and returned but not stored.
	/// </summary>
	public int projectilesCacheLimit;

	private List<ProjectilesCacheEntry> projectilesCache;

	void Awake() {
		instance = this;
		projectilesCache = new List<ProjectilesCacheEntry>();
		projectilesCacheLimit = 250;
	}

	public ProjectilesCacheEntry getProjectileCacheEntry(Vector3 start, Vector3 target, float firingTime, float verticalSpeed) {
		// Matching ignores firingTime and verticalSpeed, so a cached pair returns its original
		// factors even when those arguments differ.
		for (int i=0; i<projectilesCache.Count; i++) {
			if (projectilesCache[i].matches(start, target)) {
				return projectilesCache[i];
			}
		}
		ProjectilesCacheEntry newEntry = new ProjectilesCacheEntry(start, target, firingTime, verticalSpeed);
		if (projectilesCache.Count < projectilesCacheLimit) {
			projectilesCache.Add(newEntry);
		}
		return newEntry;
	}

	public void emptyProjectilesCache() {
		projectilesCache.Clear();
	}
}


public struct ProjectilesCacheEntry {
	public Vector3 startPos;
	public Vector3 targetPos;
	private float[] cache;
	
	
	// cache[0] = cos factor
	// cache[1] = sin factor
	// cache[2] = vertical factor 1
	// cache[3] = vertical factor 2
	public ProjectilesCacheEntry(Vector3 start, Vector3 target, float firingTime, float height) {
		startPos = start;
		targetPos = target;
		cache = new float[4];
		
		// Distance and heading use only x and z, so a height difference between start and target
		// does not change the horizontal factors.
		float dist = Vector2.Distance(new Vector2(start.x, start.z), new Vector2(target.x, target.z));
		float angle = Mathf.Atan2(target.z-start.z, target.x-start.x);
		// mag is the horizontal speed. For example, a distance of 10 over a firingTime of 2 gives
		// 5 units per second, which cos and sin of the heading then split into x and z parts.
		float mag = dist/firingTime;
		cache[0] = Mathf.Cos(angle) * mag;
		cache[1] = Mathf.Sin(angle) * mag;
		
		float amplitide = height;
		
		// For example, a height of 3 with a firingTime of 2 gives 3.
		cache[2] = 2*amplitide/firingTime;
		// This factor is fixed at -4.905 whatever the inputs.
		cache[3] = -4.905f;
	}
	
	
	
	public float getCosFactor() {
		return cache[0];
	}
	
	public float getSinFactor() {
		return cache[1];
	}
	
	public float getVerticalFactor1() {
		return cache[2];
	}
	
	public float getVerticalFactor2() {
		return cache[3];
	}
	
	public bool matches (Vector3 start, Vector3 target){
		// Vector3.Equals compares components exactly, with no tolerance, so nearly equal positions
		// create separate entries.
		return startPos.Equals(start) && targetPos.Equals(target);
	}
}

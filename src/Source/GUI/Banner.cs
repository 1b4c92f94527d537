/*
 * Drives a unit's banner. Init finds the unit through the BannerFollowTarget component and must
 * run before UpdateBanner, which reads it. UpdateBanner adds a veteran icon once and gives each
 * animation a speed from 0.6 to 1.0. It then dims the banner and plays it only once when the
 * unit's turn is complete, or restores white and loops it otherwise.
 */
using UnityEngine;

public class Banner : MonoBehaviour 
{
	private Unit Unit;
	bool veteran = false;
	
	public void Init()
	{
		GameObject parent = ((BannerFollowTarget)GetComponent("BannerFollowTarget")).target.gameObject;
		Unit = parent.GetComponent<Unit>();
		
		Renderer rendererComponent = GetComponentInChildren(typeof(Renderer)) as Renderer;
		Animation animComponent = GetComponent(typeof(Animation)) as Animation;
		rendererComponent.material.SetColor ("_TintColor", new Color(0.25f, 0.25f, 0.25f));
		animComponent.wrapMode = WrapMode.Once;
	}
	
	public void UpdateBanner()
	{
		Renderer rendererComponent = GetComponentInChildren(typeof(Renderer)) as Renderer;
		Animation animComponent = GetComponent(typeof(Animation)) as Animation;
		if(Unit.veteranBonus > 0 && !veteran)
		{
			GameObject veteranIcon = Instantiate(Resources.Load("BannersNew/veteranStatusIcon")) as GameObject;
			veteranIcon.transform.parent = this.transform;
			// X is centered at 0, while y and z are copied from the new icon's world position.
			veteranIcon.transform.localPosition = new Vector3(0f, veteranIcon.transform.position.y, veteranIcon.transform.position.z);
			// The flag stops later updates from adding a second icon.
			veteran = true;
		}
		
		foreach(AnimationState animState in animComponent)
		{
			animState.speed = 0.6f + Random.Range(0f,0.4f);
		}
		if(Unit.IsTurnComplete)
		{
			rendererComponent.material.color = new Color (0.35f, 0.35f, 0.35f, 1.0f);
			animComponent.wrapMode = WrapMode.Once;
		}
		else
		{
			rendererComponent.material.color = Color.white;
			animComponent.wrapMode = WrapMode.Loop;
			animComponent.Play();
		}
	}
}

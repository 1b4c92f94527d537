/*
 * Fills a bar with the health ratio of the Unit on the follow target. Init must run before Start
 * or UpdateHealthBar, since both read Unit.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
    public UIFilledSprite Fill;
    Unit Unit;

    public void Init(string p_hpType) 
    {
        GameObject parentGO = GetComponent<HPFollowTarget>().target.gameObject;
        Unit = parentGO.GetComponent<Unit>();
        Fill.spriteName = p_hpType;
        UpdateHealthBar();
    }

    public void UpdateHealthBar()
    {
        // Health is rounded up first; for example, 4.2 out of 10 gives 5 / 10 = 0.5.
        Fill.fillAmount = (Mathf.Ceil(Unit.Health)) / Unit.MaxHealth;
    }

    public void Start() 
    {
        Fill.fillAmount = (Mathf.Ceil(Unit.Health)) / Unit.MaxHealth;
    }
}

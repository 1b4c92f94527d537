/*
 * Shows a unit's name, icon, faction flag and health, and animates the health loss after an
 * attack. UpdateDetails sets the shown health directly from the unit. UpdateHealth then records
 * the new target health and starts a timed run in which Update steps the displayed value down in
 * chunks. m_prevFill marks the former level and, once the run ends, shrinks toward the current
 * fill each frame.
 */
using UnityEngine;

public class HealthPanel : UI
{
	public UILabel m_name;
	public UISprite m_icon;
	public UISprite m_flag;
	public UILabel m_health;
	public UIFilledSprite m_fill;
	public UIFilledSprite m_prevFill;

	private float m_decDuration = 1f;
	private float m_damageInterval = 0.5f;

	/// <summary>
	/// The displayed health, which lags behind the unit's real health while the animation runs.
	/// </summary>
	private float m_hpCurr;
	private float m_hpTo;
	/// <summary>
	/// The total damage to show: the displayed health minus the new health when the run starts.
	/// </summary>
	private float m_decValue;
	private float m_totalDecValue;
	private float m_damageTimer;
	private bool m_isPlaying;

	public Unit m_unit
	{
		get;
		set;
	}
	
	protected override void OnOpen()
	{
		m_prevFill.gameObject.SetActive(false);
		UpdateDetails();
		base.OnOpen();
	}
	
	public void UpdateDetails()
	{
		m_isPlaying = false;
		m_name.text = Localization.Localize("game_label_" + m_unit.Name);
		m_icon.spriteName = m_unit.Icon;
	    // A faction not listed here keeps the previous flag sprite.
	    switch(m_unit.Owner.Faction)
        {
	        case Faction.England:
	            m_flag.spriteName = "flag_england";
		        break;
	        case Faction.France:
	            m_flag.spriteName = "flag_france";
		        break;
	        case Faction.Hapsburgs:
	            m_flag.spriteName = "flag_hapsburgs";
		        break;
	        case Faction.Spain:
	            m_flag.spriteName = "flag_spain";
		        break;
	    }			
		m_hpCurr = m_unit.Health;
		m_fill.fillAmount = (Mathf.Ceil(m_unit.Health)) / m_unit.MaxHealth;
		m_prevFill.fillAmount = m_fill.fillAmount;
		m_health.text = Mathf.CeilToInt(m_unit.Health) + "/" + m_unit.MaxHealth;
	}
	
	public void UpdateHealth(Unit p_attacker)
	{
		if (p_attacker != null)
		{
			m_hpTo = m_unit.Health;
			m_decValue = m_hpCurr - m_hpTo;
			Troop attacker = p_attacker as Troop;
			// Ranged hits play a short, fast run (0.3 s, a step every 0.06 s); all other hits play
			// a long run (2.4 s, a step every 0.5 s).
			if (attacker.IsRanged)
			{
				m_decDuration = 0.3f;
				m_damageInterval = 0.06f;
			}
			else
			{
				m_decDuration = 2.4f;
				m_damageInterval = 0.5f;
			}
			m_totalDecValue = 0f;
			m_damageTimer = 0f;
			m_isPlaying = true;
		}
	}

	private void Update()
	{
		if (m_isPlaying)
		{
			if (m_decDuration > 0)
			{
				m_decDuration -= Time.deltaTime;
				UpdateFill();
			}
			else
			{
				m_isPlaying = false;
			}
		}
		else if (m_prevFill.gameObject.activeInHierarchy)
		{
			UpdatePrevFillAmount();
		}
	}

	private void UpdateFill()
	{
		m_damageTimer += Time.deltaTime;
		if (m_damageTimer >= m_damageInterval)
		{
			if (m_hpCurr != m_hpTo)
			{
				m_damageTimer = 0f;
				if (m_hpCurr > 0)
				{
					// Each step takes 20 to 40 percent of the total damage; for example, 10 damage
					// gives 2 to 4 per step.
					float dec = m_decValue * Random.Range(0.2f, 0.4f);
					// With under 1.2 s left, the step takes all the damage not yet counted in
					// m_totalDecValue.
					if (m_decDuration < 1.2f)
					{
						//if last hit
						dec = m_decValue - m_totalDecValue;
					}
					m_totalDecValue += dec;
					if (dec > m_hpCurr)
					{
						//if damage need more than hp
						dec = m_hpCurr;
					}
					m_hpCurr -= dec;
					// Clamps the value so the random steps never show less than the unit's real
					// health.
					if (m_hpCurr < m_hpTo)
					{
						m_hpCurr = m_hpTo;
					}

					m_prevFill.gameObject.SetActive(true);
					m_fill.fillAmount = m_hpCurr / m_unit.MaxHealth;

					string hpString = Mathf.CeilToInt(m_hpCurr) + "/" + m_unit.MaxHealth;
					m_health.text = hpString;
				}
			}
		}
	}

	private void UpdatePrevFillAlpha()
	{
		if (m_prevFill.alpha > 0)
		{
			m_prevFill.alpha -= 0.04f;
			if (m_prevFill.alpha < 0.12f)
			{
				m_prevFill.alpha = 0.12f;
			}
		}
	}

	private void UpdatePrevFillAmount()
	{
		if (m_prevFill.fillAmount > m_fill.fillAmount)
		{
			// Shrinks by one fill unit per second; for example, going from 0.8 to 0.5 takes about
			// 0.3 s.
			m_prevFill.fillAmount -= Time.deltaTime;
		}
	}
}

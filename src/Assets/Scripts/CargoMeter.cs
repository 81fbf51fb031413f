/*
 * Fills a radial sprite with the parent GameTimer's elapsed time divided by the parent truck's
 * switch delay, and shades it from green through yellow to red as it fills.
 */
using UnityEngine;

public class CargoMeter : MonoBehaviour
{
	public UISprite  sprites;
	GameTimer        m_timer;
	CargoTruck       m_cargo;
	UIScale          m_scale;

	float            fillRatio;

	public float smooth = 10.0f;

	void Start()
	{
		m_timer     = gameObject.GetComponentInParents<GameTimer>();
		m_cargo     = gameObject.GetComponentInParents<CargoTruck>();
		m_scale     = GetComponent<UIScale>();
		if (m_scale)
		{
			m_scale.Stop = true;
		}

		sprites.fillAmount = 0;
	}
	
	void Update()
	{
		if (m_timer != null && m_cargo != null)
		{
			fillRatio = m_timer.elapsed / m_cargo.switchCargo.delay;
			// A ratio of zero leaves the previous fill in place.
			if (fillRatio > 0)
			{
				sprites.fillAmount = Mathf.Clamp01(fillRatio);
			}

			if (m_scale)
			{
				// The scale pulse runs only above 70% fill and only while the timer is running.
				if (sprites.fillAmount > 0.7f)
				{
					if (m_timer.IsStop)
					{
						m_scale.Stop = true;
					}
					else
					{
						m_scale.Stop = false;
					}
				}
				else
				{
					m_scale.Stop = true;
				}
			}
		}

		if (sprites.fillAmount > 0.5f)
		{
			// At 0.75 fill the lerp factor is 0.5, halfway from yellow to red.
			sprites.color = Color.Lerp(Color.yellow, Color.red, (sprites.fillAmount - 0.5f) * 2.0f);
		}
		else
		{
			sprites.color = Color.Lerp(Color.green, Color.yellow, sprites.fillAmount * 2.0f);
		}
	}
}

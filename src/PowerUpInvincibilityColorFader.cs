/*
 * Flashes this sprite between two colours while Player.invincibilityEnabled is set, and sets it
 * white otherwise.
 */
using UnityEngine;

public class PowerUpInvincibilityColorFader : MonoBehaviour
{
	private SpriteRenderer _spriteRenderer;
	public Color colorStart = Color.white;
	public Color colorEnd = Color.green;
	public float duration = 0.1f;

	private void Start()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	
	private void Update()
	{
		if (Player.invincibilityEnabled == true)
		{	
			// t runs from 0 to 1 and back; with duration 0.1 a full white-green-white cycle takes
			// 0.2 s.
			float t = Mathf.PingPong(Time.time, duration) / duration;
			_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, t);
		}
		else
		{
			_spriteRenderer.color = Color.white;
		}
	}
}

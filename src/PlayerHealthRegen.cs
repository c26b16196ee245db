using System;
using UnityEngine;

/// <summary>
/// The hero's health between levels: it grows back at healthPerMinute up to maxHealth, and a level
/// can be played once it reaches healthToPlay.
/// </summary>
public class PlayerHealthRegen : MonoBehaviour
{
	public static PlayerHealthRegen Instance { get; private set; }

	public float maxHealth = 100f;
	public float healthToPlay = 100f;
	public float healthPerMinute = 10f;
	public float currentHealth = 100f;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		currentHealth = Mathf.Min(maxHealth, currentHealth + healthPerMinute * Time.deltaTime / 60f);
	}

	public TimeSpan GetTimeToEnoughHealthToPlay()
	{
		float missing = healthToPlay - currentHealth;
		return missing <= 0f || healthPerMinute <= 0f ? TimeSpan.Zero : TimeSpan.FromSeconds(Math.Ceiling(missing / healthPerMinute * 60f));
	}
}

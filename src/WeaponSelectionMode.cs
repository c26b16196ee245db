using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's smart-bomb mode: once triggered, the player's attacks tag the enemy they aim at
/// instead of striking; when the tags run out or the time is up, every tagged enemy takes the
/// bomb's damage once per tag and the mode expires. A circle drawn in play triggers it with the
/// equipped weapon (its tag count and fire power) when that has uses left and is off cooldown;
/// firing spends one use and starts the weapon's cooldown.
/// </summary>
public class WeaponSelectionMode : MonoBehaviour
{
	public class TaggedEnemy
	{
		public GameObject Enemy;
		public bool PotentialKill;
		public int TagCount;
	}

	public static event Action<SmartBombData> Triggered;
	public static event Action<TaggedEnemy> NewEnemyTagged;
	public static event Action Expired;

	public GameObject CrosshairTargetPrefab;

	private SmartBombData m_Data;
	private HyperGlyphCircleDetector m_CircleDetector;
	private CustomisationPlayer m_Weapon;
	private List<TaggedEnemy> m_Tagged = new List<TaggedEnemy>();
	private float m_EndTime;

	public bool Active { get; private set; }
	public int TagCountLeft { get; private set; }

	public void Trigger(SmartBombData data)
	{
		m_Data = data;
		m_Tagged.Clear();
		Active = true;
		TagCountLeft = data.MaxTags;
		m_EndTime = Time.time + data.Duration;
		if (Triggered != null) Triggered(data);
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.GunModeStarted));
	}

	void OnEnable()
	{
		m_CircleDetector = HyperGlyphCircleDetector.Instance;
		m_CircleDetector.OnCircleGesture += OnCircleGesture;
	}

	void OnDisable()
	{
		if (m_CircleDetector != null)
		{
			m_CircleDetector.OnCircleGesture -= OnCircleGesture;
		}
	}

	private void OnCircleGesture()
	{
		CustomisationPlayer profile = CustomisationPlayer.GetPersistentInstance();
		if (Active || profile == null || !profile.CanEquippedWeaponBeUsed())
		{
			return;
		}
		CustomisationMgr.WeaponStats stats = profile.GetEquippedWeaponStats();
		SmartBombData data = ScriptableObject.CreateInstance<SmartBombData>();
		data.CrosshairTargetPrefab = CrosshairTargetPrefab;
		data.MaxTags = stats.tagCount;
		data.DamagePerTag = stats.firePower;
		m_Weapon = profile;
		Trigger(data);
	}

	public void TagEnemy(GameObject enemy)
	{
		if (!Active || TagCountLeft <= 0 || enemy == null)
		{
			return;
		}
		TaggedEnemy tagged = m_Tagged.Find(t => t.Enemy == enemy);
		bool isNew = tagged == null;
		if (isNew)
		{
			tagged = new TaggedEnemy { Enemy = enemy };
			m_Tagged.Add(tagged);
		}
		tagged.TagCount++;
		TagCountLeft--;
		CombatHealth health = enemy.GetComponent<CombatHealth>();
		tagged.PotentialKill = health != null && tagged.TagCount * m_Data.DamagePerTag >= health.CurrentHealth;
		if (isNew && NewEnemyTagged != null) NewEnemyTagged(tagged);
	}

	void Update()
	{
		if (Active && (TagCountLeft <= 0 || Time.time >= m_EndTime))
		{
			Detonate();
		}
	}

	private void Detonate()
	{
		Active = false;
		foreach (TaggedEnemy tagged in m_Tagged)
		{
			CombatHealth health = tagged.Enemy != null ? tagged.Enemy.GetComponent<CombatHealth>() : null;
			if (health != null) health.TakeDamage(tagged.TagCount * m_Data.DamagePerTag);
		}
		m_Tagged.Clear();
		if (m_Weapon != null)
		{
			m_Weapon.DecrementWeaponUses(m_Weapon.GetEquippedWeaponTag(), m_Weapon.GetEquippedWeaponLevel());
			m_Weapon.EquippedWeaponCooldown.cooldownRemaining = m_Weapon.GetEquippedWeaponStats().cooldownSeconds;
			m_Weapon = null;
		}
		if (Expired != null) Expired();
	}
}

using System;
using UnityEngine;

/// <summary>
/// The player's stamina, kept per game mode in PlayerPrefs: a level costs stamina when it starts
/// (endless costs more), and each mode refills one point every RefillSeconds up to its maximum,
/// also while the game is closed.
/// </summary>
public class StaminaBridge : SingletonBehaviour<StaminaBridge>
{
	public int MaxStamina = 6;
	public int NormalStaminaReduction = 1;
	public int EndlessStaminaReduction = 2;
	public float RefillSeconds = 600f;

	/// <summary>New stamina value and the mode it belongs to.</summary>
	public Action<int, Mode> StaminaChanged;

	private int discount;
	private UIPanel failPanel;
	private float lastRealtime;

	public int CurrentStamina { get { return GetCurrentStamina(SingletonBehaviour<LevelManager>.Instance.CurrentGameMode); } }
	public bool AtFullStamina { get { return CurrentStamina >= MaxStamina; } }

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		lastRealtime = Time.realtimeSinceStartup;
		foreach (Mode mode in Enum.GetValues(typeof(Mode)))
		{
			long saved = long.Parse(PlayerPrefs.GetString(Key(mode) + "Time", DateTime.UtcNow.Ticks.ToString()));
			Refill(mode, (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - saved).TotalSeconds);
		}
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		foreach (Mode mode in Enum.GetValues(typeof(Mode)))
		{
			Refill(mode, now - lastRealtime);
		}
		lastRealtime = now;
	}

	static string Key(Mode mode) { return "Stamina" + mode; }

	float RefillProgress(Mode mode) { return PlayerPrefs.GetFloat(Key(mode) + "Refill", 0f); }

	void Refill(Mode mode, float seconds)
	{
		int stamina = GetCurrentStamina(mode);
		if (stamina >= MaxStamina)
		{
			PlayerPrefs.SetFloat(Key(mode) + "Refill", 0f);
			return;
		}
		float progress = RefillProgress(mode) + seconds;
		int points = (int)(progress / RefillSeconds);
		PlayerPrefs.SetFloat(Key(mode) + "Refill", progress - points * RefillSeconds);
		PlayerPrefs.SetString(Key(mode) + "Time", DateTime.UtcNow.Ticks.ToString());
		if (points > 0)
		{
			SetStamina(mode, Math.Min(MaxStamina, stamina + points));
		}
	}

	public int GetCurrentStamina(Mode mode) { return PlayerPrefs.GetInt(Key(mode), MaxStamina); }
	public int GetMaxStamina(Mode mode) { return MaxStamina; }

	void SetStamina(Mode mode, int value)
	{
		PlayerPrefs.SetInt(Key(mode), value);
		PlayerPrefs.Save();
		if (StaminaChanged != null)
		{
			StaminaChanged(value, mode);
		}
	}

	int Cost(bool endless)
	{
		return Math.Max(0, (endless ? EndlessStaminaReduction : NormalStaminaReduction) - discount);
	}

	public bool HasEnoughStamina(bool endless)
	{
		bool enough = CurrentStamina >= Cost(endless);
		if (!enough && failPanel != null)
		{
			failPanel.gameObject.SetActive(true);
		}
		return enough;
	}

	/// <summary>Levels entered from the map cost stamina in the arcade game only.</summary>
	public bool ShouldTakeStaminaFromMap()
	{
		return SingletonBehaviour<LevelManager>.Instance.CurrentGameMode == Mode.Arcade;
	}

	/// <summary>Spends a level's stamina (less any discount, which is used up).</summary>
	public void TakeStaminaForLevel(bool endless)
	{
		Mode mode = SingletonBehaviour<LevelManager>.Instance.CurrentGameMode;
		SetStamina(mode, Math.Max(0, GetCurrentStamina(mode) - Cost(endless)));
		discount = 0;
	}

	public void AddStamina(int amount)
	{
		Mode mode = SingletonBehaviour<LevelManager>.Instance.CurrentGameMode;
		SetStamina(mode, GetCurrentStamina(mode) + amount);
	}

	/// <summary>The next level costs this much less.</summary>
	public void ApplyStaminaDiscount(int amount) { discount = amount; }

	public void SetStaminaFailPanel(UIPanel panel) { failPanel = panel; }
}

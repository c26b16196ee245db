/*
 * Keeps a gold or coin label in step with the persistent player's balance and animates each
 * change. While no count runs, Update compares the shown amount with the balance and starts an
 * IntLerper between them, picking the up or down particle effect and starting a looping noise.
 * While counting, each step rewrites the label. On completion it stops effects and noise, plays a
 * finish sound, calls OnMoneyChangeFinished and sends a fill-finish event to each listed state
 * machine. At timeScale 0 it advances by fixed steps and simulates particles by hand.
 */
using UnityEngine;

public class FrontendMoneyValue : MonoBehaviour
{
	public enum Money
	{
		Gold,
		Coins,
	}
	public Money moneyType = Money.Gold;

	private CustomisationPlayer playerInstance;
	public ParticleSystem moneyChangeEffectUp;
	/// <summary>
	/// Overwritten by SetCurrentMoney in OnEnable and Start before Update first compares it.
	/// </summary>
	int currentMoney = -1;
	public ParticleSystem moneyChangeEffectDown;

	FrontendRewardMediator myMediator;

	public IntLerper moneyLerper = new IntLerper();
	public float volume = 1.0f;
	public float pitch = 1.0f;
	public float rate = 0.02f;

	public delegate void OnMoneyChangeFinishedDel();
	public OnMoneyChangeFinishedDel OnMoneyChangeFinished;

	public AudioClip moneyNoise;
	public AudioClip cashFinishNoise;
	public AudioClip goldFinishNoise;
	public AudioClip cashFinishReduceNoise;
	public AudioClip goldFinishReduceNoise;

	AudioSource moneyNoiseLoopSource;

	bool increasingAmount;
	public PlayMakerFSM[] fsmsToInform;
	/// <summary>
	/// Direction of the last started change. Only the paused branch of Update reads it, to choose
	/// which particle system to simulate.
	/// </summary>
	bool ifcreas;
	/// <summary>
	/// True while a count is in progress. It keeps the paused particle simulation going and stops
	/// the pause check from cutting the looping noise mid-count.
	/// </summary>
	bool ifsimulate;
	float startTime;
	// Use this for initialization
	void Start ()
	{
		ifsimulate = false;
		GameObject customGameObject = GameObject.Find("CustomisationCentral");
		if(customGameObject != null)
		{
			myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
			myMediator.RegisterMoneyValue(this);
		}
		playerInstance = CustomisationPlayer.GetPersistentInstance();
		SetCurrentMoney(GetPlayersMoney());
	}
	
	void Update ()
	{
		// When paused with no count running, a leftover looping noise is stopped.
		if(Time.timeScale == 0 && ifsimulate == false && moneyNoiseLoopSource != null)
		{
			StopLoopingMoneyNoise();
		}
		if(moneyLerper.IsCounting())
		{
			ifsimulate = true;

			if(!moneyChangeEffectDown.gameObject.activeSelf)
			{
				moneyChangeEffectDown.gameObject.SetActive(true);
			}
			if(!moneyChangeEffectUp.gameObject.activeSelf)
			{
				moneyChangeEffectUp.gameObject.SetActive(true);
			}
			
			int lerpValue;
			float temptime=0f;
			// Time.deltaTime is 0 while timeScale is 0, so a fixed 0.35 per frame is used to keep
			// the count advancing during a pause.
			if(Time.timeScale == 0)
				temptime=0.35f;
			else 
				temptime=Time.deltaTime;
			if(moneyLerper.DoLerp(temptime, out lerpValue))

			{
				ifsimulate=false;
				StopEffect();
				StopLoopingMoneyNoise();
				PlayFinishNoise(increasingAmount);
				if(OnMoneyChangeFinished != null)
				{
					OnMoneyChangeFinished();
				}

				if(fsmsToInform != null && fsmsToInform.Length > 0)
				{
					foreach(PlayMakerFSM fsm in fsmsToInform)
					{
						if(moneyType == Money.Coins)
						{
							fsm.Fsm.Event("OnCashFillFinish");
						}
						else if(moneyType == Money.Gold)
						{
							fsm.Fsm.Event("OnGoldFillFinish");
						}
					}
				}
			}

			// This also runs on the finishing frame, so the label ends on the final lerp value
			// after the finish callbacks.
			if(lerpValue != currentMoney)
			{
				SetCurrentMoney(lerpValue);
			}
		}
		else
		{
			int currentPlayerCoins = GetPlayersMoney();
			if(currentMoney != currentPlayerCoins)
			{
				moneyLerper.StartLerp(currentMoney, currentPlayerCoins);
				// Example: showing 100 with a balance of 250 counts up and picks the up effect,
				// while a balance of 40 picks the down effect.
				increasingAmount = (currentPlayerCoins > currentMoney);
				PlayEffect(increasingAmount);
				StartLoopingMoneyNoise();
			}
		}
		// While paused and counting, the effect for the current direction is started if stopped
		// and stepped by rate seconds each frame.
		if(Time.timeScale == 0 && ifsimulate)
		{
			if(ifcreas)
			{
				if(moneyChangeEffectUp.isStopped)
					moneyChangeEffectUp.Play();
				moneyChangeEffectUp.Simulate(rate, true, false);
			}
			else
			{
				if(moneyChangeEffectDown.isStopped)
					moneyChangeEffectDown.Play();
				moneyChangeEffectDown.Simulate(rate, true, false);
			}
		}
	}
	
	void SetCurrentMoney(int money)
	{
		currentMoney = money;
		
		UILabel label = GetComponent<UILabel>();
		// Each money type gets its own prefix symbol and colour code in NGUI markup before the
		// grouped amount.
		label.text = ((moneyType == Money.Coins) ? ("[FFFFFF]{[-][D8D4D5]") : ("[FFFFFF]^[-][FBC321]")) + string.Format("{0:n0}", currentMoney);
		label.MarkAsChanged();
	}

	/// <summary>
	/// Returns 0 with a warning when no player instance is set yet.
	/// </summary>
	int GetPlayersMoney()
	{
		if(playerInstance == null)
		{
			NTExtensions.LogWarningTime("Missing Player Instance!");
			return 0;
		}
		if(moneyType == Money.Gold)
		{
			return playerInstance.GetCurrentGold();
		}
		else if(moneyType == Money.Coins)
		{
			return playerInstance.GetCurrentCoins();
		}
		else
		{
			NTExtensions.LogErrorTime("Money that isn't gold or coins?!");
			return 0;
		}
	}

	static void PlayEffectImp(ParticleSystem effect)
	{
		if(effect)
		{
			if(!NGUITools.GetActive(effect.gameObject))
			{
				NGUITools.SetActive(effect.gameObject, true);
			}
			// At timeScale 0 Play is skipped here, and the paused branch of Update starts and
			// simulates the effect instead.
			if(Time.timeScale != 0 && !effect.isPlaying)
			{
				effect.Play();
			}
		}
	}
	
	void PlayEffect(bool moneyIncreasing)
	{
		if(moneyIncreasing)
		{
			ifcreas=true;
			PlayEffectImp(moneyChangeEffectUp);
		}
		else
		{
			ifcreas=false;
			PlayEffectImp(moneyChangeEffectDown);
		}
	}

	void StopEffect()
	{
		if(moneyChangeEffectUp)
		{
			moneyChangeEffectUp.Stop();
		}
		if(moneyChangeEffectDown)
		{
			moneyChangeEffectDown.Stop();
		}
		// When paused, the effect objects are also deactivated. Update reactivates them at the
		// next count.
		if(Time.timeScale == 0) 
		{
			moneyChangeEffectDown.gameObject.SetActive(false) ;
			moneyChangeEffectUp.gameObject.SetActive(false);
		}
	}

	void StartLoopingMoneyNoise()
	{
		moneyNoiseLoopSource = FrontendUtils.PlayLoopingSound(moneyNoise);
	}

	void StopLoopingMoneyNoise()
	{
		FrontendUtils.StopLoopingSound(moneyNoiseLoopSource);
		moneyNoiseLoopSource = null;
	}

	void PlayFinishNoise(bool Increment)
	{
		switch(moneyType)
		{
		case Money.Coins:
			if(Increment)
				NGUITools.PlaySound(cashFinishNoise);
			else
				NGUITools.PlaySound(cashFinishReduceNoise);
			break;

		case Money.Gold:
			if(Increment)
				NGUITools.PlaySound(goldFinishNoise);
			else
				NGUITools.PlaySound(goldFinishReduceNoise);
			break;

		default:
			break;
		}
	}

	void OnDisable()
	{
		if(moneyNoiseLoopSource != null)
		{
			StopLoopingMoneyNoise();
		}
		// Only the field is snapped to the balance here, and the lerper is told to skip to its
		// end. OnEnable rewrites the label.
		currentMoney = GetPlayersMoney();
		moneyLerper.SkipToTheEnd();
	}

	void OnEnable()
	{
		// On the first enable this runs before Start has set playerInstance, so the label shows 0
		// until Start reads the real balance.
		SetCurrentMoney(GetPlayersMoney());
	}
}

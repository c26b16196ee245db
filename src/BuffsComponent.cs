using UnityEngine;

/// <summary>
/// A timed damage buff on a character: while it runs, the character's attacks deal
/// DamageMultiplier times their damage. A new buff replaces the running one.
/// </summary>
public class BuffsComponent : MonoBehaviour
{
	private NTTimeline m_Timeline = new NTTimeline();
	private float m_Multiplier = 1f;

	public float DamageMultiplier { get { return m_Multiplier; } }

	public void StartBuff(float multiplier, float duration)
	{
		m_Timeline.RemoveAll();
		m_Multiplier = multiplier;
		m_Timeline.ScheduleEvent(new NTTimelineEvent(duration, new Command_CancelBuff(this)));
	}

	public void Timeout()
	{
		m_Multiplier = 1f;
		m_Timeline.RemoveAll();
	}

	void Update()
	{
		m_Timeline.Update(Time.deltaTime);
	}
}

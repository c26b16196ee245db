using UnityEngine;

/// <summary>
/// The revive offer shown after the player dies. It counts down in real time (the game is stopped
/// behind it) and tells its FSM when the offer runs out.
/// </summary>
public class HUDRevivePanel : MonoBehaviour
{
	public float ReviveTime = 10f;
	public UILabel TimerLabel;
	public PlayMakerFSM fsm;

	private float m_EndTime;
	private bool m_Running;

	public void ResetTimer()
	{
		m_EndTime = Time.realtimeSinceStartup + ReviveTime;
		m_Running = true;
	}

	void Update()
	{
		if (!m_Running)
		{
			return;
		}
		float left = Mathf.Max(0f, m_EndTime - Time.realtimeSinceStartup);
		if (TimerLabel != null)
		{
			TimerLabel.text = Mathf.CeilToInt(left).ToString();
		}
		if (left <= 0f)
		{
			m_Running = false;
			if (fsm != null)
			{
				fsm.Fsm.Event("ReviveTimeout");
			}
		}
	}
}

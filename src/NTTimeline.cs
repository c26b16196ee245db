using System.Collections.Generic;

/// <summary>
/// Runs scheduled commands as its own clock, advanced by Update, passes their times. Events due
/// together run in the order they were scheduled.
/// </summary>
public class NTTimeline
{
	private float m_Now;
	private List<KeyValuePair<float, NTTimelineEvent>> m_Events = new List<KeyValuePair<float, NTTimelineEvent>>();

	public void ScheduleEvent(NTTimelineEvent e)
	{
		m_Events.Add(new KeyValuePair<float, NTTimelineEvent>(m_Now + e.Time, e));
	}

	public void Update(float deltaTime)
	{
		m_Now += deltaTime;
		while (true)
		{
			int next = -1;
			for (int i = 0; i < m_Events.Count; i++)
			{
				if (m_Events[i].Key <= m_Now && (next < 0 || m_Events[i].Key < m_Events[next].Key))
				{
					next = i;
				}
			}
			if (next < 0)
			{
				return;
			}
			NTTimelineEvent e = m_Events[next].Value;
			m_Events.RemoveAt(next);
			e.Command.Execute();
		}
	}

	public void RemoveAll()
	{
		m_Events.Clear();
	}
}

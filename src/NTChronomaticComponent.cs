using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slow motion: while requests run, the time scale is the smallest of their multipliers; when the
/// last one ends (in real time) or is cancelled, it goes back to 1.
/// </summary>
public class NTChronomaticComponent : MonoBehaviour
{
	private List<NTTimeDilationRequest> m_Requests = new List<NTTimeDilationRequest>();

	public NTTimeDilationRequest ScheduleSloMoDuration(float multiplier, float duration, Action finished)
	{
		NTTimeDilationRequest request = new NTTimeDilationRequest();
		request.Multiplier = multiplier;
		request.EndTime = Time.realtimeSinceStartup + duration;
		request.Finished = finished;
		m_Requests.Add(request);
		ApplyTimeScale();
		return request;
	}

	public void CancelSloMoRequest(NTTimeDilationRequest request)
	{
		m_Requests.Remove(request);
		ApplyTimeScale();
	}

	void Update()
	{
		foreach (NTTimeDilationRequest request in m_Requests.ToArray())
		{
			if (Time.realtimeSinceStartup >= request.EndTime)
			{
				m_Requests.Remove(request);
				ApplyTimeScale();
				if (request.Finished != null)
				{
					request.Finished();
				}
			}
		}
	}

	private void ApplyTimeScale()
	{
		float scale = 1f;
		foreach (NTTimeDilationRequest request in m_Requests)
		{
			scale = Mathf.Min(scale, request.Multiplier);
		}
		Time.timeScale = scale;
	}
}

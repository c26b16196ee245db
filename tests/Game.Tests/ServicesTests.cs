/*
 * Two small front-end checks. A click counter is observed through the log line of its Java call,
 * captured by a Debug.Logged handler that is removed in a finally. The sound toggle's off setting
 * must outlive Host.Reset while music stays on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServicesTests : HostTest
{
	[Fact]
	public void UmengClickCounterCallsTheJavaActivity()
	{
		List<string> logs = new List<string>();
		Action<LogType, string> record = (t, s) => logs.Add(s);
		Debug.Logged += record;
		try
		{
			GameObject button = new GameObject("ShopButton");
			button.AddComponent<UmengClickTimes>().umengtype = UmengClickTimes.UmengEventType.GoldClick;
			Host.Frame();
			button.SendMessage("OnClick");
		}
		finally { Debug.Logged -= record; }
		Assert.Contains("AndroidJavaObject.Call currentActivity UmengCount(63)", logs);
	}

	static UICheckbox SoundCheckbox()
	{
		GameObject go = new GameObject("SoundToggle");
		UICheckbox box = go.AddComponent<UICheckbox>();
		go.AddComponent<FrontendAudioToggler>().type = AudioManager.Which.SFX;
		Host.Frame();
		return box;
	}

	[Fact]
	public void SoundSwitchIsKeptAcrossRuns()
	{
		UICheckbox box = SoundCheckbox();
		Assert.True(box.isChecked);
		box.gameObject.SendMessage("OnClick");
		Assert.False(AudioManager.Instance.SFX);

		Host.Reset();
		Assert.False(SoundCheckbox().isChecked);
		Assert.True(AudioManager.Instance.Music);
	}
}

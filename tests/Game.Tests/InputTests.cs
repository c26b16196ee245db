/*
 * Builds only the input chain: NTInput, InputFacade, a SwipeDetector with an Up band and a Left
 * band, and a TapDetector. A single Recorder is registered as both a swipe listener and a tap
 * listener, so all events land in one ordered list. Touches last one frame each.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : HostTest
{
	class Recorder : SwipeListener, TapListener
	{
		public readonly List<string> Events = new List<string>();
		public void OnSwipeBegin(SwipeType type) { Events.Add("begin " + type); }
		public void OnSwipeEnd(SwipeType type) { Events.Add("end " + type); }
		public void OnTapDetected(Vector2 p) { Events.Add("tap"); }
		public void OnSingleTapDetected(Vector2 p) { Events.Add("single"); }
		public void OnDoubleTapDetected(Vector2 p) { Events.Add("double"); }
	}

	readonly Recorder recorder = new Recorder();

	public InputTests()
	{
		GameObject input = new GameObject("Input");
		input.AddComponent<NTInput>();
		input.AddComponent<InputFacade>();
		// Angles are in degrees. A swipe of (0, +200) is 90°, inside Up. A swipe of (−280, 0) is
		// 180°, inside Left.
		input.AddComponent<SwipeDetector>().Swipes = new[]
		{
			new SwipeSetting { SwipeType = SwipeType.Up, MinimumAngle = 45f, MaximumAngle = 135f },
			new SwipeSetting { SwipeType = SwipeType.Left, MinimumAngle = 135f, MaximumAngle = 225f },
		};
		input.AddComponent<TapDetector>();
		SwipeDetector.RegisterListener(recorder);
		TapDetector.RegisterListener(recorder);
		Host.Frame();
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		Host.SetTouches(Host.MakeTouch(phase, new Vector2(x, y)));
		Host.Frame();
		Host.SetTouches();
	}

	[Fact]
	public void SwipeReachesListenerWithItsDirection()
	{
		Touch(TouchPhase.Began, 480f, 200f);
		Touch(TouchPhase.Moved, 480f, 300f);
		Touch(TouchPhase.Ended, 480f, 400f);
		Touch(TouchPhase.Began, 480f, 200f);
		Touch(TouchPhase.Ended, 200f, 200f);

		Assert.Equal(new[] { "begin Up", "end Up", "begin Left", "end Left" }, recorder.Events.FindAll(e => e.StartsWith("begin") || e.StartsWith("end")));
	}

	[Fact]
	public void SwipeOutsideEverySettingCountsAsRight()
	{
		// This swipe moves (+200, −200), an angle of −45°, which lies outside both bands and is
		// reported as Right.
		Touch(TouchPhase.Began, 200f, 300f);
		Touch(TouchPhase.Moved, 300f, 200f);
		Touch(TouchPhase.Ended, 400f, 100f);

		Assert.Equal(new[] { "begin Right", "end Right" }, recorder.Events);
	}

	[Fact]
	public void TapIsReportedSingleAfterTheWaitAndTwoTapsAsDouble()
	{
		Touch(TouchPhase.Began, 300f, 300f);
		Touch(TouchPhase.Ended, 300f, 300f);
		Assert.Equal(new[] { "tap" }, recorder.Events);
		// A lone tap is reported as "tap" right away and as "single" only after the wait runs out.
		Host.RunSeconds(1f);
		Assert.Equal(new[] { "tap", "single" }, recorder.Events);

		recorder.Events.Clear();
		Touch(TouchPhase.Began, 300f, 300f);
		Touch(TouchPhase.Ended, 300f, 300f);
		// A second tap 2 pixels from the first, inside the wait, turns the pair into a double tap,
		// and no single tap is reported.
		Touch(TouchPhase.Began, 302f, 300f);
		Touch(TouchPhase.Ended, 302f, 300f);
		Host.RunSeconds(1f);
		Assert.Equal(new[] { "tap", "tap", "double" }, recorder.Events);
	}

	[Fact]
	public void DisabledFacadeDropsTouches()
	{
		// With the facade disabled, neither detector reports anything, even after a second's wait.
		InputFacade.Instance.InputDisabled = true;
		Touch(TouchPhase.Began, 300f, 300f);
		Touch(TouchPhase.Ended, 300f, 300f);
		Host.RunSeconds(1f);

		Assert.Empty(recorder.Events);
	}
}

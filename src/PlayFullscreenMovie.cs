using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays a file from the Movies folder through Handheld after videoDelay seconds, on OnClick or
/// when the level named loadedLevelName loads.
/// </summary>
public class PlayFullscreenMovie : MonoBehaviour
{
	public string movieFileName = "None";         // Name of the movie file in the Movies folder

	public bool skippableWithTouch = false;
	public float videoDelay = 0.0f;

	public bool playOnClick = false;
	public bool playWhenLevelLoaded = false;
	public string loadedLevelName = string.Empty;

	public bool playOncePerPlay = true;
	public bool playOncePerGame = true;
	public float finishVideoDelay = 0.1f;

	private bool movieTriggered = false;

	public GameObject[] MovieFinishedCallbackObject = null;

	private DateTime videoStartTime;

	private void PlayMovie() {
		// Play once per play
		if (playOncePerPlay && movieTriggered) {
			NTExtensions.LogErrorTime("Attempt to play movie multiple times!");
			return;
		}

		// Play once per game
		if (playOncePerGame && SingletonBehaviour<SaveData>.Instance.IntroMoviePlayed) {
			NTExtensions.LogTime("Movie played before on this game.");
			return;
		}

		// Bad path
		if (movieFileName.Length == 0 || movieFileName == "None") {
			NTExtensions.LogErrorTime("You need to input a movie name to play!");
			return;
		}

		// Setup Path
		var path = "Movies" + Path.DirectorySeparatorChar + movieFileName;
		NTExtensions.LogTime("Playing movie " + path);

		// Attempting to play it!
		videoStartTime = DateTime.UtcNow;

		// Stop the BG music from playing
		SingletonBehaviour<AudioManager>.Instance.setMusicEnabled(false);
		// Scheduled before playback starts, so MovieFinished still runs and music comes back even
		// when playback returns false. Unity pauses during full-screen playback, so the delay
		// mostly elapses after the movie.
		Invoke("MovieFinished", finishVideoDelay);

		var state = false;
		if (skippableWithTouch) {
			state = Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
		else {
			state = Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
		}

		if (!state) {
			NTExtensions.LogWarningTime("Failed to play movie " + path);
			return;
		}
	}

	private void MovieFinished() {
		// If we have a chained callback, run it for all of them
		if (MovieFinishedCallbackObject != null) {
			foreach (var go in MovieFinishedCallbackObject) {
				go.SendMessage("OnClick");
			}
		}

		var diffTime = DateTime.UtcNow - videoStartTime;
		// Only viewing times under 60 seconds are submitted.
		if (diffTime.TotalSeconds < 60.0f) {
			// If we're in a tutorial, count that seeing this video counts
			if (AnalyticsSubmitter.StartTutorialActive) {
				AnalyticsSubmitter.Instance.Submit(new IntroMovieAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
					new AnalyticsAttributes.TimeViewed(diffTime)));

				// After submission, check level complete to see if the tutorial is done
				AnalyticsSubmitter.Instance.CheckTutorialComplete();
			}
		}

		// Restart BG music
		SingletonBehaviour<AudioManager>.Instance.setMusicEnabled(true);

		// Trigger Movie
		movieTriggered = true;

		// ^_^ Save
		if (playOncePerGame) {
			SingletonBehaviour<SaveData>.Instance.SaveIntroMoviePlayed();
		}
	}

	void Start() {
		if (movieFileName.Length == 0 || movieFileName == "None") {
			NTExtensions.LogErrorTime("You need to input a movie name to play!");

			return;
		}

		movieTriggered = false;
	}

	// EVENTS
	void OnClick() {
		if (!playOnClick) {
			return;
		}

		NTExtensions.LogTime("OnClick() - Playing fullscreen movie.");
		Invoke("PlayMovie", videoDelay);
	}

	void OnLevelWasLoaded(int index) {
		if (!playWhenLevelLoaded) {
			return;
		}

		if (string.IsNullOrEmpty(loadedLevelName)) {
			return;
		}

		// Ordinal, case-sensitive match on the scene name.
		if (!string.Equals(Application.loadedLevelName, loadedLevelName)) {
			return;
		}

		NTExtensions.LogTime("OnLevelWasLoaded() - Playing fullscreen movie on loaded.");
		Invoke("PlayMovie", videoDelay);
	}
}

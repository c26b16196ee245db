using System;

/// <summary>
/// Platform specific way to ask the player to rate the app.
/// </summary>
public interface IAppRatingIntegration : IDisposable
{
	/// <summary>
	/// Asks the player for a review.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	void AskForReview(string title, string message);
}

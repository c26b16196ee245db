/*
 * Shows the native review prompt unless the saved player state records a review, and stores the
 * user's answer from the plugin's review events. Handlers are attached to static events at
 * construction and stay attached until Dispose, so every instance must be disposed or its handlers
 * keep firing.
 */
using System;

namespace Assets.Scripts.AppRating
{
    class AppRatingIntegrationAndroid : IDisposable, IAppRatingIntegration
    {
        public AppRatingIntegrationAndroid()
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent += OnWillOpenMarketEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent += OnRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewDontAskAgainEvent += OnDontAskAgainEvent;
        }

        public void Dispose()
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= OnWillOpenMarketEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= OnRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewDontAskAgainEvent -= OnDontAskAgainEvent;
        }

        public void AskForReview(string title, string message)
        {
            // With no saved player the status stays NeverAsked, so the prompt is shown.
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            CustomisationPlayer.RateMyAppStatus answeredStatus = CustomisationPlayer.RateMyAppStatus.NeverAsked;
            if (player != null)
            {
                answeredStatus = player.GetPlayerAppRateState();
            }

            // Any status other than HasReviewed leads to a prompt.
            if (answeredStatus != CustomisationPlayer.RateMyAppStatus.HasReviewed)
            {
                EtceteraAndroid.askForReviewNow(title, message, false);
            }
        }

        /// <summary>
        /// Choosing to open the store counts as reviewed, so AskForReview will not prompt again.
        /// </summary>
        private void OnWillOpenMarketEvent()
        {
            NTExtensions.LogTime("OnWillOpenMarketEvent");
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            if (player == null)
            {
                return;
            }

            player.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.HasReviewed);
        }

        /// <summary>
        /// RemindLater is not HasReviewed, so the next AskForReview prompts again.
        /// </summary>
        private void OnRemindMeLaterEvent()
        {
            NTExtensions.LogTime("OnRemindMeLaterEvent");
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            if (player == null)
            {
                return;
            }

            player.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.RemindLater);
        }

        /// <summary>
        /// Declining is also stored as HasReviewed, the only state that stops later prompts.
        /// </summary>
        private void OnDontAskAgainEvent()
        {
            NTExtensions.LogTime("OnDontAskAgainEvent");
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            if (player == null)
            {
                return;
            }

            player.SetPlayerAppRateState(CustomisationPlayer.RateMyAppStatus.HasReviewed);
        }
    }
}

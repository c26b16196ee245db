/*
 * Integration with no effect: asking for a review shows nothing, and disposing releases nothing.
 */
using System;

namespace Assets.Scripts.AppRating
{
    class AppRatingIntegrationDefault : IDisposable, IAppRatingIntegration
    {
        public AppRatingIntegrationDefault()
        {
        }

        public void Dispose()
        {
        }

        public void AskForReview(string title, string message)
        {
        }
    }
}

/// <summary>
/// The namespace that the Facebook jobs import; the social media types they use live in the global namespace.
/// </summary>
namespace SocialMedia
{
}

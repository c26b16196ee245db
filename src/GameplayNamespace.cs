// FrontendOneShotPurchaseButton names the Gameplay namespace in a using; nothing in it is used yet.
namespace Gameplay
{
}

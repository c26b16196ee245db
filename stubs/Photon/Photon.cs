// A plain stand-in for the Photon networking package: the game's ConnectionState.cs imports its namespace and
// uses none of its types, so the namespace only needs to exist.
namespace ExitGames.Client.Photon
{
	public static class StandIn { }
}

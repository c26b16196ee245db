// Stands in for the SmoothMoves 2D animation package: the game's files only name its namespace.
namespace SmoothMoves
{
	internal static class NamespaceAnchor { }
}

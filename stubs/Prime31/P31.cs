// Stands in for Prime31's P31 and P31RestKit namespaces: the game's files only name them in usings.
namespace P31
{
	internal static class NamespaceAnchor { }
}

namespace P31RestKit
{
	internal static class NamespaceAnchor { }
}

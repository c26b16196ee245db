// Part of a plain stand-in for the Unity engine's API, written for this build: AssetBundle. No asset bundle
// exists here and none can be read: CreateFromFile gives null (a missing file, as Unity does, or a file this
// stand-in can't read), and WWW.assetBundle is null, so the game's code takes its "bundle failed" path.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		AssetBundle() { }

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type) { return null; }

		public void Unload(bool unloadAllLoadedObjects) { DestroyImmediate(this); }
	}
}

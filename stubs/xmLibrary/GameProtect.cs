// Stand-in for xmLibrary's GameProtect (the app's anti-tamper check), with only the members the game calls.
// Nothing here can read the package's signature, classes or native libraries, so the check always
// reports the build as not verified (fake); the game's response to that stays in force.
namespace xmLibrary
{
	public class GameProtect
	{
		public static readonly GameProtect instance = new GameProtect();

		public void SetClassMd5() { }
		public string GetSignatureMD5() { return string.Empty; }
		public string GetClassesMD5Sb() { return string.Empty; }
		public string GetNativeLibsSb() { return string.Empty; }

		/// <summary>True means the check failed (the build counts as fake).</summary>
		public bool ToCheckVerificationLocal(string appId, string version, string signatureMd5, string classesMd5, string nativeLibs)
		{
			return true;
		}
	}
}

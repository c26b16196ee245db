/// <summary>
/// Attack height of an attack.
/// </summary>
public enum AttackHeight
{
	/// <summary>
	/// Attacks that hit midripping, like the Knee.
	/// </summary>
	Low = 0,

	/// <summary>
	/// Attacks that hit midgut, like the Punch.
	/// </summary>
	Mid = 1,

	/// <summary>
	/// Attacks like the Sorry or Headbutt.
	/// </summary>
	High = 2,

	/// <summary>
	/// Something unknown? I don't know.
	/// </summary>
	Unknown = 3
}

/// <summary>
/// The kind of wave in endless mode.
/// </summary>
public enum EndlessWaveType
{
	/// <summary>
	/// Normal is zero, so it is the default for any unassigned wave type.
	/// </summary>
	Normal = 0,
	VendingMachineTypeA = 1,
	VendingMachineTypeB = 2
}

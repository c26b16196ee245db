using UnityEngine;

/// <summary>
/// Marks which endless waves open the vending machines.
/// </summary>
public class VendingMachineWaveIdentifierParameters : ScriptableObject
{
}

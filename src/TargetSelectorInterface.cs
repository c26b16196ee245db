using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the objects an attack may strike, on the side it is made to.
/// </summary>
public interface TargetSelector
{
	IEnumerable<GameObject> Targets(Facing AttackDirection);
	GameObject PrimaryTarget(Facing AttackDirection);
}

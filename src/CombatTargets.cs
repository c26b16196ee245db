/*
 * Keeps named slots of remembered GameObjects on each object and provides small actions that write
 * those slots during combat. CombatTargets stores the slots in a list indexed by either the fixed
 * TargetName enum or a CombatTargetName asset's Index. The Victim, Target, Self, Attacker and Grab
 * properties are shortcuts to fixed slots. The Forget and Remember actions fetch or add a
 * CombatTargets component on the relevant object and set the slot named by their CombatTargetName.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class CombatTargetName : ScriptableObject
{
	public CombatTargets.TargetName FixedIndex = CombatTargets.TargetName.AutoIndex;
	
	/// <summary>
	/// Shared by all CombatTargetName assets and seeded from NTExtensions.GetEnumLastValue over
	/// TargetName. Each auto-indexed asset takes the counter's current value on first read and then
	/// increments it, so auto indices depend on the order in which assets are first read.
	/// </summary>
	static int NextAssignedIndex = NTExtensions.GetEnumLastValue(typeof(CombatTargets.TargetName));

	private int m_Index = -1;

	public int Index
	{
		get
		{
			// -1 marks an index not yet resolved; once set, the index is cached for the asset's
			// lifetime.
			if (m_Index == -1)
			{
				m_Index = FixedIndex == CombatTargets.TargetName.AutoIndex ? NextAssignedIndex++ : (int)FixedIndex;
			}
			return m_Index;
		}
	}
}

public class CombatTargets : MonoBehaviour
{
	public enum TargetName
	{
		AutoIndex = -1,
		Self,
		Victim,
		Attacker,
		Grab
	}

	private List<GameObject> m_Targets = new List<GameObject>();

	public GameObject Victim
	{
		get
		{
			return this[TargetName.Victim];
		}

		set
		{
			this[TargetName.Victim] = value;
		}
	}

	/// <summary>
	/// Alias of Victim: both properties read and write the same slot.
	/// </summary>
	public GameObject Target
	{
		get
		{
			return this[TargetName.Victim];
		}

		set
		{
			this[TargetName.Victim] = value;
		}
	}

	public GameObject Self
	{
		get
		{
			return this[TargetName.Self];
		}

		set
		{
			this[TargetName.Self] = value;
		}
	}

	public GameObject Attacker
	{
		get
		{
			return this[TargetName.Attacker];
		}

		set
		{
			this[TargetName.Attacker] = value;
		}
	}

	public GameObject Grab
	{
		get
		{
			return this[TargetName.Grab];
		}

		set
		{
			this[TargetName.Grab] = value;
		}
	}

	public GameObject this[CombatTargetName name]
	{
		get
		{
			return m_Targets.GetSafe(name.Index);
		}

		set
		{
			m_Targets.SetSafe(name.Index, value);
		}
	}

	public GameObject this[TargetName name]
	{
		get
		{
			return m_Targets.GetSafe((int)name);
		}

		set
		{
			m_Targets.SetSafe((int)name, value);
		}
	}

	/// <summary>
	/// Self is the only slot that starts filled.
	/// </summary>
	void Awake()
	{
		this.Grab = null;
		this.Victim = null;
		this.Attacker = null;
		this.Self = gameObject;
	}
}

public class ForgetTarget : ScriptableObject, ActionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

	public System.Collections.IEnumerator Run(GameObject gameObject)
	{
		CombatTargets targets = gameObject.GetOrCreateComponent<CombatTargets>();

		targets[TargetName] = null;

		// Finishes on its first step; the slot is cleared before the first MoveNext returns.
		yield break;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
		return;
	}
}

public class RememberAttacker : ScriptableObject, ActionInterface<CombatContextInterface>
{
	[ObjectAsType("Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

	public System.Collections.IEnumerator Run(CombatContextInterface context)
	{
		// Without a victim, nothing is remembered and no component is added.
		if (context.Victim == null)
		{
			yield break;
		}

		CombatTargets targets = context.Victim.GetOrCreateComponent<CombatTargets>();

		targets[TargetName] = context.Attack.Attacker;
	}
	
	public void Finish(CombatContextInterface context, bool interrupted)
	{
		return;
	}
}

public class RememberEachOther : ScriptableObject, ActionInterface<CombatContextInterface>
{
	[ObjectAsType("Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

	public System.Collections.IEnumerator Run(CombatContextInterface context)
	{
		if (context.Victim == null)
		{
			yield break;
		}

		CombatTargets targetsV = context.Victim.GetOrCreateComponent<CombatTargets>();
		targetsV[TargetName] = context.Attack.Attacker;

		// The same name is written on both sides, so each object's slot points at the other
		// object.
		CombatTargets targetsA = context.Attack.Attacker.GetOrCreateComponent<CombatTargets>();
		targetsA[TargetName] = context.Victim;
	}

	public void Finish(CombatContextInterface context, bool interrupted)
	{
		return;
	}
}

public class RememberVictim : ScriptableObject, ActionInterface<CombatContextInterface>
{
	[ObjectAsType("Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

	public System.Collections.IEnumerator Run(CombatContextInterface context)
	{
		if (context.Victim == null)
		{
			yield break;
		}

		CombatTargets targets = context.Attack.Attacker.GetOrCreateComponent<CombatTargets>();

		targets[TargetName] = context.Victim;
	}

	public void Finish(CombatContextInterface context, bool interrupted)
	{
		return;
	}
}

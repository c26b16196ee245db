/*
 * Abstract asset base whose subclasses implement Execute, which returns a bool.
 */
using UnityEngine;

public abstract class IGMActionEvent : ScriptableObject
{
	public virtual bool unityAddVoidVest()
	{
		return (true);
	}

	public abstract bool Execute();

}

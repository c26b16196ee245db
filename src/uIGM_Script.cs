/*
 * Abstract ScriptableObject base whose subclasses evaluate to a string or run an action.
 */
using UnityEngine;

public abstract class uIGM_Script : ScriptableObject
{
    public abstract string EvulateGetString();
    public abstract void Evulate();
}

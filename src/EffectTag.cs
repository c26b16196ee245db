/*
 * Empty asset whose instances act as identity keys when effect bindings are looked up.
 */
using UnityEngine;

public class EffectTag : ScriptableObject
{
};

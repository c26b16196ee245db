/*
 * Marker asset that makes the factory build a ProjectileStrikeReceiver_NoResponse; it holds no
 * settings.
 */
using UnityEngine;


public class ProjectileStrikeReceiver_NoResponseParameters : ScriptableObject, ProjectileStrikeReceiverParameters
{
}

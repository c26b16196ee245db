/*
 * Base for components that give an enemy its starting AI behaviour through GetInitialBehaviour.
 */
using UnityEngine;

public abstract class AIBehaviourComponent : MonoBehaviour
{
	public abstract AIBehaviour GetInitialBehaviour();
}

/*
 * Supplies the targets a strike may hit. SingleTarget always yields its one object, while
 * TargetWithinRadius filters tagged objects by horizontal distance from a center and by which side
 * of the attacker they are on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SingleTarget : TargetSelector
{
    private GameObject Target;
    public SingleTarget(GameObject target)
    {
        Target = target;
    }

    public IEnumerable<GameObject> Targets(Facing AttackDirection)
    {
        yield return Target;
    }

    public GameObject PrimaryTarget(Facing AttackDirection)
    {
        return Target;
    }
}

public class TargetWithinRadius : TargetSelector
{
    private Transform center;
    private float radius;
    private Transform attackerTransform;
	private GameObject[] allTargets;

    public TargetWithinRadius(Transform attackerTransform, Transform center, float radius, string targetTag)
    {
        this.center = center;
        this.radius = radius;
        this.attackerTransform = attackerTransform;
		// Looked up once, so objects tagged after construction are never offered.
		this.allTargets = GameObject.FindGameObjectsWithTag(targetTag);
    }

    public IEnumerable<GameObject> Targets(Facing SearchDirection)
    {
        foreach (GameObject enemy in allTargets)
        {
            if (enemy == null)
            {
                continue;
            }

            float distance = Mathf.Abs(center.position.x - enemy.transform.position.x);
            
            if (distance > radius)
            {
                continue;
            }

            if (SearchDirection == Facing.Undecided)
            {
                yield return enemy;
                continue;
            }

            // Side is judged from the attacker, not the center. With the attacker at x 0, an enemy
            // at -1 passes for Left and fails for Right; an enemy at exactly x 0 fails for Left.
            if ((enemy.transform.position.x < attackerTransform.position.x) == (SearchDirection == Facing.Left))
            {
                yield return enemy;
                continue;
            }
        }
    }
    
    public GameObject PrimaryTarget(Facing AttackDirection)
    {
        // Returns the filtered target nearest to the center on x, or null when none remain.
        return Targets(AttackDirection).OrderBy((go) => Mathf.Abs(this.center.position.x - go.transform.position.x)).FirstOrDefault();
    }
}

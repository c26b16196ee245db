/*
 * Fires evade tutorial events when a blade projectile is within 1.5 units of the Player along x.
 * The high or low variant is chosen by whether the projectile is above y 1.0, and a Left variant
 * is sent when the projectile's x is below the player's. Both flags are static and never reset
 * here. Checking stops for every instance only once both a high and a low event have fired; until
 * then every qualifying frame sends an event, even one already sent.
 */
using UnityEngine;

public class ProjectileDistanceCheck_StraightLine : MonoBehaviour
{
    static bool evadeHighTutorialFired = false;
    static bool evadeLowTutorialFired = false;
    GameObject player;
    void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player == null || (evadeHighTutorialFired && evadeLowTutorialFired))
		{
			return;
		}
		
		
		// A positive gap means the projectile lies at greater x than the player. At projectile x
		// 5.0 and player x 4.0 the gap is 1.0, inside the (0, 1.5) window, so a right-side event
		// fires. A gap of exactly 0 fires nothing.
		var _gapFromSharkan = this.gameObject.transform.position.x - player.transform.position.x;
		



		if (_gapFromSharkan > 0 && _gapFromSharkan < 1.5f)
		{
			if (this.gameObject.transform.position.y > 1.0f)
			{
                evadeHighTutorialFired = true;
				SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceHigh, this.gameObject));
			}
			else
			{
                evadeLowTutorialFired = true;
				SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceLow, this.gameObject));
			}

		}
        else if (_gapFromSharkan < 0 && _gapFromSharkan > -1.5f)
        {
            if (this.gameObject.transform.position.y > 1.0f)
            {
                evadeHighTutorialFired = true;
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceHighLeft, this.gameObject));
            }
            else
            {
                evadeLowTutorialFired = true;
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BladeProjectileInEvadeDistanceLowLeft, this.gameObject));
            }
        }

	}	
	
}

/*
 * Fires a one-time barrel tutorial event when this projectile comes within 3 units of the object
 * tagged Player. The flag guarding it is static, so across all instances only the first qualifying
 * projectile fires, until OnDestroy resets the flag. Which event is sent depends on the side the
 * player stands on and on the value stored in PlayerPrefs under "UnityAdd", which the right-side
 * branch alternates.
 */
using UnityEngine;

public class ProjectileDistanceCheck_ArcToTarget : MonoBehaviour
{
	GameObject player;
	static bool destroyBarrelTutorialFired = false;
	static bool UniytAddAction = false;

	void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player == null || destroyBarrelTutorialFired)
		{
			return;
		}
		
		// The distance here is the full 3D magnitude, unlike the x-only strike test in Projectile.
		if ((player.transform.position - this.gameObject.transform.position).magnitude <= 3)
		{
			// If the player's x equals the projectile's x, neither branch runs and the check
			// repeats on the next frame.
			if (player.transform.position.x < this.gameObject.transform.position.x)
			{
				destroyBarrelTutorialFired = true;
				
				// When the stored string is "UNITYADD", it is advanced to "UNITYADD_done" and the
				// unityAdd event fires. Any other value fires the regular event and stores
				// "UNITYADD", so the next right-side trigger takes this first branch.
				if(PlayerPrefs.GetString("UnityAdd") == "UNITYADD")
				{
					PlayerPrefs.SetString("UnityAdd","UNITYADD_done");
					SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.unityAdd_BarrelTutorial, this.gameObject));
				}
				else
				{
					SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BarrelProjectileInStrikeDistance, this.gameObject));
					PlayerPrefs.SetString("UnityAdd","UNITYADD");
				}
				
				
			}
            else if (player.transform.position.x > this.gameObject.transform.position.x)
            {
				UniytAddAction = true;
                destroyBarrelTutorialFired = true;
				UniytAddAction = true;
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.BarrelProjectileInStrikeDistanceLeft, this.gameObject));
            }
			
		}
		
	
	}
	
	void OnDestroy()
	{
		
			// The static flag is cleared only while the stored value is "UNITYADD", which lets a
			// later projectile fire again. Otherwise it stays set for the rest of the run, because
			// statics outlive instances.
			if (destroyBarrelTutorialFired && PlayerPrefs.GetString("UnityAdd") == "UNITYADD")
			{
					destroyBarrelTutorialFired = false;
			}
			
			
	}
	
	
}

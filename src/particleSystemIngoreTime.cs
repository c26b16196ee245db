/*
 * Keeps a particle system animating while the game is paused: when Time.timeScale is zero, each
 * frame advances it by a fixed size seconds of simulation, including children, without restarting
 * it.
 */
using UnityEngine;

public class particleSystemIngoreTime : MonoBehaviour {
	public float size=0.0055f;
	private ParticleSystem coinsParticle;
	private bool pausedTime;
	private float lastCoinTime;
	private float deltaTime;
	private float lastUpdateTime;
	// Use this for initialization
	void Start () {
		coinsParticle=GetComponent<ParticleSystem>();
	}
	void Emit () {
		lastCoinTime = Time.realtimeSinceStartup; ;
	}
	// Update is called once per frame
	void Update () {
	if(Time.timeScale!=0)
			return;


		deltaTime=Time.realtimeSinceStartup-lastUpdateTime;
		if(Time.realtimeSinceStartup-lastUpdateTime>0)
		{
			Emit();
			coinsParticle.Simulate(size,true,false);
		}
		lastUpdateTime=Time.realtimeSinceStartup;
	}
}

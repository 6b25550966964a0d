/*
 * Each collision emits a burst of particles and clears the shared hit chain, so Block's scoring
 * restarts at 5.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class EmitParticlesOnHit : MonoBehaviour {
	
	public int NumberOfParticles = 30;
	
	void OnCollisionEnter (Collision c){
		GetComponent<ParticleSystem> ().Emit (NumberOfParticles);
		GameBreakManager.touch_count = 0;
		GameBreakManager.is_touched = false;
	}
	
}

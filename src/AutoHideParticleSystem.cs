/*
 * Deactivates its GameObject once the attached ParticleSystem has no live particles.
 */
using UnityEngine;

	public class AutoHideParticleSystem : MonoBehaviour
	{
		private ParticleSystem particles;

		private void Start()
		{
			particles = GetComponent<ParticleSystem>();
		}

		public void Update()
		{
			// Without a ParticleSystem component, particles stays null and the object stays
			// active.
			if (particles && !particles.IsAlive()){
				gameObject.SetActive(false);
			}
		}
	}

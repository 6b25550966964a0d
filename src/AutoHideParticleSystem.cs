using UnityEngine;

	public class AutoHideParticleSystem : MonoBehaviour
	{
		private ParticleSystem Partic;

		public AutoHideParticleSystem()
		{
		}
		private void Start()
		{
			Partic = GetComponent<ParticleSystem>();
		}

		public void Update()
		{
			// Without a ParticleSystem on this object, it never hides itself.
			if (Partic && !Partic.IsAlive()){
				gameObject.SetActive(false);
			}
		}
	}

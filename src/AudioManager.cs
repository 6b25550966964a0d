using UnityEngine;

namespace DestroySpace
{
    /// <summary>
    /// Plays the city game's one-shot sounds on one source. A missing clip plays nothing.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;
        private AudioSource source;

        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
            source = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// With randomPitch, each play gets a pitch between 0.9 and 1.1, so repeated hits do not
        /// all sound the same.
        /// </summary>
        public void PlaySound(AudioClip clip, float volume = 1f, bool randomPitch = false)
        {
            if (clip == null)
            {
                return;
            }
            source.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
            source.PlayOneShot(clip, volume);
        }
    }
}

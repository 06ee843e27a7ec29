using UnityEngine;

namespace Containers.Controllers
{
    /// <summary>
    /// Plays the named clips of the held item through its audio source.
    /// </summary>
    public class AudioPlayer : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _source;

        /// <summary>
        /// The clip played last, or null.
        /// </summary>
        public string Last { get; private set; }

        public void Play(string clip)
        {
            Last = clip;
            if (_source != null) _source.PlayOneShot(Resources.Load<AudioClip>(clip));
        }
    }
}

using Survival.Models;
using UnityEngine;

namespace Containers.Controllers
{
    /// <summary>
    /// Base of the activities that sound: picks a random clip of the current item for each phase.
    /// </summary>
    public abstract class AudioActivity
    {
        private readonly ArmsData _armsData;
        private readonly AudioPlayer _audioPlayer;
        private ArmsData.Sounds _sounds;

        protected AudioActivity(ArmsData armsData, AudioPlayer audioPlayer)
        {
            _armsData = armsData;
            _audioPlayer = audioPlayer;
        }

        /// <summary>
        /// Selects the sounds of the item about to be used.
        /// </summary>
        public void UpdateAudioData(string uid)
        {
            _sounds = _armsData.Get(uid);
        }

        public void PlayRandomInAudio()
        {
            if (_sounds != null) PlayRandom(_sounds.In);
        }

        public void PlayRandomActionAudio()
        {
            if (_sounds != null) PlayRandom(_sounds.Action);
        }

        public void PlayRandomOutAudio()
        {
            if (_sounds != null) PlayRandom(_sounds.Out);
        }

        private void PlayRandom(string[] clips)
        {
            if (clips.Length == 0) return;
            _audioPlayer.Play(clips[Random.Range(0, clips.Length)]);
        }
    }
}

// Stand-in for the Unity engine: animation and sound, which play nothing here. Only the members that
// the game's scripts and AudioControler call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Has no animation to play.
    /// </summary>
    public class Animator : Component
    {
        public void SetTrigger(string name) { }
    }

    /// <summary>
    /// A named blank placeholder.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Stands in for the sound device: plays nothing, but keeps what it was asked to play.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        /// <summary>
        /// The clips that PlayOneShot was given, with the volume they had, for the host to show.
        /// </summary>
        public readonly List<(AudioClip clip, float volume)> shots = new List<(AudioClip, float)>();

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale) => shots.Add((clip, volume * volumeScale));
    }
}

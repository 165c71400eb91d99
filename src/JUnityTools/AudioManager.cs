using UnityEngine;

namespace JUnityTools
{
    public enum SoundID
    {
        TITLE,
        TAKE,
        RELEASE,
        MOVING_GOAL,
        GOOD_GOAL,
        BAD_GOAL,
        INCINERATOR,
        SILENCE,
    }

    public enum MusicID
    {
        NEW_TITLE,
        EVERYDAY_IM_SHOVELLIN,
    }

    /// <summary>
    /// Plays the music and the sound effects; kept across scenes.
    /// </summary>
    public class AudioManager : SingletonInProject<AudioManager>
    {
        /// <summary>
        /// One clip for each SoundID, in its order.
        /// </summary>
        public AudioClip[] Sounds;

        /// <summary>
        /// One clip for each MusicID, in its order.
        /// </summary>
        public AudioClip[] Musics;

        private AudioSource Source;

        protected override void Init()
        {
            Source = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// Loops the track; one that already plays is left alone.
        /// </summary>
        public void PlayMusic(MusicID ID)
        {
            AudioClip Clip = Musics[(int)ID];
            if (Source.isPlaying && Source.clip == Clip)
            {
                return;
            }

            Source.clip = Clip;
            Source.loop = true;
            Source.Play();
        }

        public void PlaySFX(SoundID ID)
        {
            Source.PlayOneShot(Sounds[(int)ID]);
        }
    }
}

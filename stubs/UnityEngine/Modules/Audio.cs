// Stand-in for UnityEngine.AudioSource, AudioClip and UnityEngine.Audio.AudioMixer (Unity engine): silent; play state only, a non-looping clip ends after its length.

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private bool paused;
        [System.NonSerialized]
        private float playedTime;
        [System.NonSerialized]
        private float lastTime;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying
        {
            get
            {
                Advance();
                return playing && !paused;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            paused = false;
            playedTime = 0f;
            lastTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            Advance();
            paused = true;
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                lastTime = Time.time;
            }
        }

        // Silent: a one-shot does not change the source's state.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        // Disabling a source stops it, as in Unity.
        internal override void OnEnabledChanged()
        {
            if (!enabled)
            {
                Stop();
            }
        }

        // Time is counted lazily, when the state is looked at.
        private void Advance()
        {
            if (!playing || paused)
            {
                return;
            }
            playedTime += Time.time - lastTime;
            lastTime = Time.time;
            if (!loop && (clip == null || playedTime >= clip.length))
            {
                playing = false;
            }
        }
    }

    public class AudioClip : Object
    {
        // Stand-in's own: a blank clip with a name and a length in seconds.
        public AudioClip(string name = "AudioClip", float length = 60f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Silent, so the mixer's values change nothing.
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }
}

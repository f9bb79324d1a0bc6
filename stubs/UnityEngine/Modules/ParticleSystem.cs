// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles, only the play state; a non-looping system stops after main.duration (scaled by main.simulationSpeed).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private float elapsed;
        [System.NonSerialized]
        private float lastTime;
        private float simulationSpeedValue = 1f;
        private float durationValue = 1f;
        private bool loopValue;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float simulationSpeed
            {
                get => system.simulationSpeedValue;
                set
                {
                    system.Advance();
                    system.simulationSpeedValue = value;
                }
            }

            public float duration
            {
                get => system.durationValue;
                set => system.durationValue = value;
            }

            public bool loop
            {
                get => system.loopValue;
                set => system.loopValue = value;
            }
        }

        public MainModule main => new MainModule(this);

        public bool isPlaying
        {
            get
            {
                Advance();
                return playing;
            }
        }

        public void Play()
        {
            playing = true;
            elapsed = 0f;
            lastTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool IsAlive() => isPlaying;

        public void Emit(int count)
        {
        }

        // Time is counted lazily, when the state is looked at.
        private void Advance()
        {
            if (!playing)
            {
                return;
            }
            elapsed += (Time.time - lastTime) * simulationSpeedValue;
            lastTime = Time.time;
            if (!loopValue && elapsed >= durationValue)
            {
                playing = false;
            }
        }
    }
}

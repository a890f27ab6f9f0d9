// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (engine stand-in; see
// README): the play state is recorded (playing from the start, like the default play-on-awake);
// no particles are simulated.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPaused = isPlaying || isPaused;
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }

        public void Clear()
        {
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}

// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (engine stand-in; see
// README): no sound device; a source records what it plays and reports playing for the clip's
// length as measured by Time (forever when looping).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float start;
        float oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public float maxDistance { get; set; } = 500f;

        public bool isPlaying
        {
            get { return (playing && (loop || Time.time - start < clip.length)) || Time.time < oneShotEnd; }
        }

        public void Play()
        {
            playing = clip != null;
            start = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
        }

        // Unity keeps the position of a paused source; here Play starts the clip again, so a pause
        // is a stop that a later Play undoes.
        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = float.NegativeInfinity;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip; nothing is heard.
namespace UnityEngine
{
    /// <summary>A blank clip with a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        internal float length { get; }
    }

    /// <summary>How a 3D source fades with distance.</summary>
    public enum AudioRolloffMode { Linear = 1 }

    /// <summary>Plays its clip silently: isPlaying from Play until the clip's length has passed, unless looping or paused.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        float time;
        bool playing, paused;

        public bool isPlaying => playing && !paused;

        public void Play()
        {
            playing = clip != null;
            paused = false;
            time = 0f;
        }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        public void Stop()
        {
            playing = paused = false;
            time = 0f;
        }

        void OnEnable()
        {
            if (playOnAwake && !playing)
            {
                Play();
            }
        }

        void OnDisable() { Stop(); }

        void Update()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length)
            {
                if (loop)
                {
                    time %= clip.length > 0f ? clip.length : 1f;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}

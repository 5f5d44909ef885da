// Stand-in for the Unity engine's rendering and sound: nothing is drawn or heard. SpriteRenderer,
// Sprite, ParticleSystem, Animator, Light and Gizmos keep their state; AudioSource logs each clip.
namespace UnityEngine
{
    /// <summary>Blank placeholder art: a name and nothing else.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main = new MainModule { duration = 1 };
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        /// <summary>Writes the clip's name to the log unless muted.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null) Debug.Log("[sound] " + clip.name);
        }
    }
}

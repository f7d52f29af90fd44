// Stand-in for the Unity engine, which is not rebuilt here: sound, animation, art and physics
// components. Sound and animation do no real output; they record what was asked in Engine.events.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;
    }

    public sealed class Collider : Component
    {
    }

    public sealed class ParticleSystem : Component
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool playOnAwake = true;

        public void Play()
        {
            if (clip != null)
            {
                PlayOneShot(clip);
            }
        }

        public void PlayOneShot(AudioClip sound)
        {
            Engine.events.Add("sound " + sound.name + " (pitch " + pitch.ToString("0.00") + (AudioListener.volume == 0 ? ", muted)" : ")"));
        }

        internal override void OnEnabled()
        {
            if (playOnAwake)
            {
                Play();
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Engine.events.Add("trigger " + name + " on " + gameObject.name);
        }
    }
}

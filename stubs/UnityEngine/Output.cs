// Stand-in for what the Unity engine shows and plays: nothing is drawn or mixed; each thing the
// player would see or hear writes one console line. Plain C#, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class TextMesh : Component
    {
        protected string m_Text;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                Console.WriteLine("[text] " + name + ": " + value);
            }
        }
    }

    public class Animator : Behaviour
    {
        protected Dictionary<string, (string method, float delay)> m_Events = new Dictionary<string, (string method, float delay)>();

        // What the clip of a trigger calls on this GameObject, and after how long.
        public void AddEvent(string trigger, string method, float delay)
        {
            m_Events[trigger] = (method, delay);
        }

        public void SetTrigger(string name)
        {
            Console.WriteLine("[anim] " + this.name + ": " + name);
            if (m_Events.TryGetValue(name, out var clip))
                Player.s_Events.Add((Time.time + clip.delay, gameObject, clip.method));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("[particles] " + transform.parent.name + "/" + name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine("[sound] " + clip.name);
        }
    }
}

// Stand-in for the Unity engine: components that keep what the scripts set. There is no
// rendering and no sound output.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        /// <summary>
        /// A name that was never set gives null silently in this stub; Unity logs an error when the
        /// material has no such texture property.
        /// </summary>
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Projector : Behaviour
    {
        public Material material;
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    /// <summary>There is no speaker: a sound only counts its plays.</summary>
    public class AudioSource : Behaviour
    {
        public int plays { get; private set; }
        public void Play() => plays++;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1;
        public override string ToString() => name;
    }

    /// <summary>Holds the clips that the scene names; Play remembers the clip that plays.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public string playing { get; private set; }

        internal override Component Clone()
        {
            Animation a = (Animation)base.Clone();
            a.states = states.Select(s => new AnimationState { name = s.name, length = s.length, speed = s.speed }).ToList();
            return a;
        }

        public void AddClip(AnimationClip clip, string newName) =>
            states.Add(new AnimationState { name = newName, length = clip.length });

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public bool Play(string name)
        {
            if (this[name] == null)
                return false;
            playing = name;
            return true;
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Any name is stored in this stub; Unity's Animator sets only parameters its controller
        /// defines and warns about others.
        /// </summary>
        public void SetInteger(string name, int value) => parameters[name] = value;
    }
}

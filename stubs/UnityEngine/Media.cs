// A plain stand-in for the game engine, which cannot be had here: sound, animation, cameras,
// renderers and their assets, as blank placeholders that keep time but draw and play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        internal Material(string name) { this.name = name; }
    }

    // Plays for the clip's length of game time, or for ever with loop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float spatialBlend;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1;
        public float length = 1;
        internal bool playing;
    }

    // States by clip name, each made on first use and 1 s long.
    public class Animation : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public bool Play() { return Play(states.Count > 0 ? states.Keys.First() : "Default"); }

        public bool Play(string name)
        {
            this[name].playing = true;
            return true;
        }

        public bool IsPlaying(string name) { return this[name].playing; }

        // Runs each playing state at its speed until it passes either end.
        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.playing))
            {
                s.time += s.speed * dt;
                if (s.time > s.length || s.time < 0)
                {
                    s.time = Math.Clamp(s.time, 0, s.length);
                    s.playing = false;
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
    }

    // Keeps its parameters; the current state, 1 s long, restarts on each trigger and each change of a bool.
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] float stateStart;

        public void SetBool(string name, bool value)
        {
            object old;
            if (parameters.TryGetValue(name, out old) ? (bool)old != value : value) stateStart = Time.time;
            parameters[name] = value;
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - stateStart, length = 1 };
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return Engine.Components().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

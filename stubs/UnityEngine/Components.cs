// Stand-in for the Unity engine: plain box physics, animator, sound, camera, light, materials and the immediate-mode GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An axis-aligned box: center and size around the transform's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Min => transform.position + center - size * 0.5f;
        internal Vector3 Max => transform.position + center + size * 0.5f;

        internal bool Overlaps(Collider o)
        {
            Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>Move moves the transform; it lands on the top of a non-trigger collider under it.</summary>
    public sealed class CharacterController : Collider
    {
        public CharacterController() { size = new Vector3(1, 2, 1); }

        [NonSerialized] bool grounded;
        public bool isGrounded => grounded;

        public void Move(Vector3 motion)
        {
            float oldBottom = Min.y;
            transform.position = transform.position + motion;
            grounded = false;
            if (motion.y > 0) return;
            float best = float.NegativeInfinity;
            Vector3 a = Min, b = Max;
            foreach (var c in Host.Colliders())
            {
                if (c.isTrigger || c is CharacterController || c.gameObject == gameObject) continue;
                Vector3 cMin = c.Min, cMax = c.Max;
                if (a.x >= cMax.x || cMin.x >= b.x || a.z >= cMax.z || cMin.z >= b.z) continue;
                if (oldBottom >= cMax.y - 0.05f && a.y <= cMax.y && cMax.y > best) best = cMax.y;
            }
            if (best == float.NegativeInfinity) return;
            transform.position = transform.position + new Vector3(0, best - a.y, 0);
            grounded = true;
        }
    }

    /// <summary>Keeps its parameters so they can be read back.</summary>
    public sealed class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>isPlaying while a clip plays (its length over the pitch, in real time) or loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip _clip;
        /// <summary>Assigning another clip stops the source, as in Unity.</summary>
        public AudioClip clip
        {
            get => _clip;
            set { if (value != _clip) Stop(); _clip = value; }
        }
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] float until = float.NegativeInfinity;
        [NonSerialized] bool looping;
        /// <summary>How many times a clip was started, for reading back.</summary>
        [NonSerialized] public int plays;

        public bool isPlaying => looping || Host.RealTime < until;

        public void Play()
        {
            if (clip == null) return;
            plays++;
            looping = loop;
            until = Host.RealTime + (pitch == 0 ? float.PositiveInfinity : clip.length / Math.Abs(pitch));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            plays++;
            until = Math.Max(until, Host.RealTime + oneShot.length / Math.Max(0.01f, Math.Abs(pitch)));
        }

        public void Stop() { looping = false; until = float.NegativeInfinity; }

        internal void Awoken() { if (playOnAwake) Play(); }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Perspective projection for a camera looking along +z, in pixels of a 1920 x 1080 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            float f = Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(Screen.width / 2f + d.x * f / d.z, Screen.height / 2f + d.y * f / d.z, d.z);
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public sealed class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Labels drawn this frame are kept for the host's screen print.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Host.GuiLabels.Add(text);
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps its exposed parameters so they can be read back.</summary>
    public sealed class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public sealed class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

/*
 * Stand-in for Unity's sound, animation, particle and rendering components: no sound is heard
 * and nothing is drawn; each keeps the state that its calls set, for the host to show.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components that only keep state: no sound plays and nothing is drawn.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private double playedAt;

        public bool isPlaying
        {
            // A clip counts as playing until its length in the loop's unscaled time has passed.
            get { return playing && (loop || Time.unscaledTime - playedAt < clip.length); }
        }

        public void Play()
        {
            playing = clip != null;
            playedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        // The state last played.
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
        }

        public void Stop(bool withChildren)
        {
            Stop();
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector4 GetVector(string name)
        {
            vectors.TryGetValue(name, out Vector4 value);
            return value;
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public float GetFloat(string name)
        {
            floats.TryGetValue(name, out float value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class Camera : Behaviour
    {
    }
}

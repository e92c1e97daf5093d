// Stand-in for the Unity engine: Animator (current state, bools, clip lengths and clip events set by
// the driver), StateMachineBehaviour, AnimatorStateInfo, AudioSource and AudioClip (no sound).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Information about an animator state.</summary>
    public struct AnimatorStateInfo
    {
    }

    /// <summary>Script attached to an animator state.</summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>Plays states; a state's clip (length, event method) comes from Host.SetClip.</summary>
    public sealed class Animator : Behaviour
    {
        internal Dictionary<string, (float length, string method)> clips = new Dictionary<string, (float, string)>();
        readonly Dictionary<string, bool> bools = new();
        internal string state;
        internal float stateTime;
        bool fired;

        float Length => state != null && clips.TryGetValue(state, out var c) ? c.length : 0f;

        /// <summary>Makes the state current; NegativeInfinity keeps the time of a state already playing.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool same = state == stateName;
            state = stateName;
            if (!float.IsNegativeInfinity(normalizedTime) || !same)
            {
                stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length;
                fired = false;
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        internal void Tick(float dt)
        {
            if (state == null)
            {
                return;
            }
            stateTime += dt;
            if (!fired && clips.TryGetValue(state, out var c) && stateTime >= c.length)
            {
                fired = true;
                if (!string.IsNullOrEmpty(c.method))
                {
                    Engine.SendMessage(gameObject, c.method, null);
                }
            }
        }

        internal override void CopyFrom(Component source) => clips = ((Animator)source).clips;
    }

    /// <summary>A sound; its length comes from Create.</summary>
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays clips: isPlaying stays true for the clip's length in scaled time.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float left, oneShot;
        bool paused;

        public bool isPlaying => enabled && gameObject.activeInHierarchy && !paused && (left > 0f || oneShot > 0f);

        public void Play()
        {
            left = clip != null ? clip.length : 0f;
            paused = false;
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (shot != null && shot.length > oneShot)
            {
                oneShot = shot.length;
            }
        }

        /// <summary>Plays the clip from a new object at the position, destroyed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject player = new GameObject("One shot audio", typeof(AudioSource));
            player.transform.position = position;
            AudioSource source = player.GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(player, clip.length);
        }

        public void Pause() => paused = true;

        public void UnPause() => paused = false;

        internal void Tick(float dt)
        {
            if (!paused && enabled && gameObject.activeInHierarchy)
            {
                left -= dt;
                oneShot -= dt;
            }
        }
    }
}

// Stand-in for Unity 4's engine API: textures, audio, animation clips and particle systems as named
// placeholders that keep their state (a size, isPlaying for a clip's length in game time) and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }
    }

    /// <summary>A placeholder clip of a name and a length in seconds: what audio and animation clips share here.</summary>
    public abstract class Clip : Object
    {
        readonly float seconds;

        protected Clip(string name, float length)
        {
            this.name = name;
            seconds = length;
        }

        public float length { get { return seconds; } }
    }

    public sealed class AudioClip : Clip
    {
        public AudioClip(string name, float length) : base(name, length) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] double startedAt = double.NaN;

        public void Play() { startedAt = IsNull(clip) ? double.NaN : Engine.time; }
        public void Stop() { startedAt = double.NaN; }

        /// <summary>From Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying
        {
            get { return !double.IsNaN(startedAt) && !IsNull(clip) && (loop || Engine.time - startedAt < clip.length); }
        }
    }

    public sealed class AnimationClip : Clip
    {
        public AnimationClip(string name, float length) : base(name, length) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;
        List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] double startedAt;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.RemoveAll(p => p.Key == newName);
            clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip));
        }

        public void Play() { Start(clip); }

        public void Play(string animation) { Start(clips.Find(p => p.Key == animation).Value); }

        void Start(AnimationClip c)
        {
            playing = c;
            startedAt = Engine.time;
        }

        /// <summary>While the clip started last is within its length in game time.</summary>
        public bool isPlaying { get { return !IsNull(playing) && Engine.time - startedAt < playing.length; } }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool running;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            running = true;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.running = true;
        }

        public bool isPlaying { get { return running; } }
    }
}

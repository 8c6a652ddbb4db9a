// Stand-in for Unity's assets and players: AudioSource and AudioClip (recorded, not heard), Sprite
// and SpriteRenderer (named blanks, no drawing), TextAsset, and Animator with clip events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip that PlayOneShot played, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size = Vector2.one;
        public Color color = Color.white;
    }

    /// <summary>
    /// Clips are assets, so the host registers each clip's events: (clip, seconds, action). Rebind()
    /// or enabling starts the default clip ""; SetTrigger starts the clip of that name if there is one.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, List<(float at, Action action)>> clips = new Dictionary<string, List<(float, Action)>>();
        string clip;
        float clipTime;


        public void AddClipEvent(string clipName, float seconds, Action action)
        {
            if (!clips.TryGetValue(clipName, out var list)) clips[clipName] = list = new List<(float, Action)>();
            list.Add((seconds, action));
        }

        public void Rebind() { Play(""); }

        public void SetTrigger(string name)
        {
            if (clips.ContainsKey(name)) Play(name);
        }

        /// <summary>No clip here reads parameters.</summary>
        public void SetInteger(string name, int value) { }

        void Play(string name)
        {
            clip = name;
            clipTime = 0;
        }

        internal override void OnEngineEnable() { Play(""); }

        /// <summary>Runs the events whose time the clip passes in this step.</summary>
        internal void Advance(float dt)
        {
            if (clip == null || !clips.TryGetValue(clip, out var events)) return;
            string playing = clip;
            float from = clipTime, to = clipTime + dt;
            clipTime = to;
            if (dt <= 0) return;
            foreach (var e in events.ToArray())
            {
                if (e.at >= from && e.at < to) e.action();
                if (clip != playing || clipTime != to || !enabled || !gameObject.activeInHierarchy) return;
            }
        }
    }
}

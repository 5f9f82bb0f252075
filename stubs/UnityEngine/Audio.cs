// Stand-in for Unity's AudioSource and AudioMixer: no sound; a source is playing from Play or
// PlayOneShot until its clip's length of game time has passed, and a mixer keeps named values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private float clipEnd;
        private float oneShotEnd = -1f;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < clipEnd) || Time.time < oneShotEnd; }
        }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            clipEnd = Time.time + clip.length;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}

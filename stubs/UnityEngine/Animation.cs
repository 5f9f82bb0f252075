// Stand-in for Unity's Animator, Animation and AnimationClip: nothing is animated; the Animator
// keeps its parameters and the Animation its clip.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public int GetClipCount()
        {
            return clip != null ? 1 : 0;
        }

        /// <summary>
        /// Reports only whether a clip is set; unlike Unity, no clip is actually played, so nothing
        /// moves.
        /// </summary>
        public bool Play()
        {
            return clip != null;
        }
    }
}

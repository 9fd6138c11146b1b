// Stand-in for Unity's engine: Animator, audio, renderers and meshes (state kept and logged, nothing played or drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>
        /// Triggers and integers are only recorded in calls, with no check that such a parameter
        /// exists, where Unity warns about an unknown one. No state machine runs.
        /// </summary>
        [NonSerialized] public List<string> calls = new List<string>();
        public void SetTrigger(string name) { calls.Add("SetTrigger(" + name + ")"); }
        public void SetInteger(string name, int value) { calls.Add("SetInteger(" + name + "," + value + ")"); }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; samples, channels and frequency are ignored.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) { Debug.Log("PlayOneShot " + clip.name); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        [SerializeField] private List<float> _weights = new List<float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            if (sharedMesh == null || index < 0 || index >= sharedMesh.blendShapeCount)
            {
                Debug.LogError("SetBlendShapeWeight: index " + index + " out of bounds on " + name);
                return;
            }
            while (_weights.Count <= index) _weights.Add(0f);
            _weights[index] = value;
        }

        public float GetBlendShapeWeight(int index) { return index >= 0 && index < _weights.Count ? _weights[index] : 0f; }
    }

    public class Mesh : Object
    {
        public string[] blendShapeNames = new string[0];
        public int blendShapeCount { get { return blendShapeNames.Length; } }
        public string GetBlendShapeName(int index) { return blendShapeNames[index]; }
        public int GetBlendShapeIndex(string name) { return Array.IndexOf(blendShapeNames, name); }
    }
}

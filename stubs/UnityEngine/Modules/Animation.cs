// Stand-in for Unity's animation module (Animator, RuntimeAnimatorController, AnimationClip): keeps parameters only; not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;

        public float length { get => m_Length; set => m_Length = value; }
    }

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        public AnimationClip[] animationClips { get => (AnimationClip[])m_AnimationClips.Clone(); set => m_AnimationClips = value ?? new AnimationClip[0]; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> m_Triggers = new Dictionary<int, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }

        // FNV-1a; stable across runs.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        // A trigger reads as a bool too, as in Unity.
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) ? v : m_Triggers.TryGetValue(id, out v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        // No state machine consumes triggers here: a trigger stays set.
        public void SetTrigger(int id) { m_Triggers[id] = true; }
    }
}

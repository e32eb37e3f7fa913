// Stand-in for Unity's animation module (Animator, RuntimeAnimatorController, AnimationClip): keeps parameters only; not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private float m_FrameRate = 60f;

        public float length { get => m_Length; set => m_Length = value; }
        public float frameRate { get => m_FrameRate; set => m_FrameRate = value; }
    }

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        public AnimationClip[] animationClips { get => (AnimationClip[])m_AnimationClips.Clone(); set => m_AnimationClips = value ?? new AnimationClip[0]; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private bool m_ApplyRootMotion;
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> m_Triggers = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> m_Names = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public bool applyRootMotion { get => m_ApplyRootMotion; set => m_ApplyRootMotion = value; }
        public bool isInitialized => isActiveAndEnabled && m_Controller != null;
        // The state last asked for by Play/CrossFade (name as given, or its hash as text).
        internal string currentState { get; private set; } = "";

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

        private int Id(string name)
        {
            int id = StringToHash(name);
            m_Names[id] = name;
            return id;
        }

        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(Id(name), value); }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(Id(name), value); }
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(Id(name), value); }
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public void SetBool(string name, bool value) { SetBool(Id(name), value); }
        // A trigger reads as a bool too, as in Unity.
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) ? v : m_Triggers.TryGetValue(id, out v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        // No state machine consumes triggers here: a trigger stays set until ResetTrigger.
        public void SetTrigger(int id) { m_Triggers[id] = true; }
        public void SetTrigger(string name) { SetTrigger(Id(name)); }
        public void ResetTrigger(int id) { m_Triggers[id] = false; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = m_Names.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString(); }
        public void CrossFade(string stateName, float duration, int layer = -1) { currentState = stateName; }
        public void Rebind() { m_Floats.Clear(); m_Ints.Clear(); m_Bools.Clear(); m_Triggers.Clear(); }
        public void Update(float deltaTime) { }
    }
}

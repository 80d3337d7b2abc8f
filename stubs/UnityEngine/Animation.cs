// Stand-in for the engine's animation and particle components (Animator, AnimatorStateInfo,
// RuntimeAnimatorController, AnimationClip, ParticleSystem): a plain replacement so the game's code
// runs; no rendering/audio. An Animator only tracks its current state and how far it has played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == m_Name;
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] string m_State = "";
        [NonSerialized] float m_Played, m_LastTime, m_Speed = 1f;
        [NonSerialized] bool m_Stopped;
        public RuntimeAnimatorController runtimeAnimatorController;

        void Advance()
        {
            if (!m_Stopped && isActiveAndEnabled) m_Played += (Time.time - m_LastTime) * m_Speed;
            m_LastTime = Time.time;
        }
        float Length(string state)
        {
            if (runtimeAnimatorController != null)
                foreach (var c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == state) return c.length;
            return 1f;
        }
        public float speed { get => m_Speed; set { Advance(); m_Speed = value; } }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State = stateName;
            m_Stopped = false;
            m_LastTime = Time.time;
            m_Played = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Length(stateName);
        }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Play(stateName, layer, normalizedTime);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            float len = Length(m_State);
            return new AnimatorStateInfo { m_Name = m_State, length = len, normalizedTime = len > 0 ? m_Played / len : 0f };
        }
        public void Stop() { Advance(); m_Stopped = true; }
        public void StopPlayback() { }
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public void SetFloat(string name, float value) => m_Params[name] = value;
    }

    // Particles are not simulated: playing and stopping have nothing to show.
    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float startSize = 1f;
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
    }
}

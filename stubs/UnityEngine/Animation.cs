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

    // Play and CrossFade take effect at the animator's next update (a later frame), as in the engine:
    // state info read in the same frame still describes the previous state.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] string m_State = "", m_Next;
        [NonSerialized] float m_Played, m_LastTime, m_Speed = 1f, m_NextAt, m_NextTime;
        [NonSerialized] int m_NextFrame;
        [NonSerialized] bool m_Stopped;
        public RuntimeAnimatorController runtimeAnimatorController;

        void Advance()
        {
            if (!m_Stopped && isActiveAndEnabled) m_Played += (Time.time - m_LastTime) * m_Speed;
            m_LastTime = Time.time;
            if (m_Next == null || Time.frameCount <= m_NextFrame) return;
            m_State = m_Next;
            m_Next = null;
            m_Stopped = false;
            m_Played = (float.IsNegativeInfinity(m_NextAt) ? 0f : m_NextAt * Length(m_State)) + (Time.time - m_NextTime) * m_Speed;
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
            Advance();
            m_Next = stateName;
            m_NextAt = normalizedTime;
            m_NextFrame = Time.frameCount;
            m_NextTime = Time.time;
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

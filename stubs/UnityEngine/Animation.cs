// Stand-in for the engine's animation and particle components (Animator, AnimatorStateInfo,
// ParticleSystem): a plain replacement so the game's code runs; no rendering/audio. No animation
// clips are shipped: every state reports a length of one second and playing one shows nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f };
        // A crossfade takes effect at once here, so no layer is ever between two states.
        public bool IsInTransition(int layerIndex) => false;
        public void Stop() { }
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

/*
 * Ticks every registered GlowLightBehaviour once per frame from its own Update and emits single
 * particles for them through one shared ParticleSystem; lights add themselves in Start and remove
 * themselves in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GlowLightSystem : MonoBehaviour {
    public ParticleSystem glowLightParticleSystem;
    readonly List<GlowLightBehaviour> _glowLights = new List<GlowLightBehaviour>();

    public void RegisterGlowLight(GlowLightBehaviour glowLightBehaviour) {
        _glowLights.Add(glowLightBehaviour);
    }

    public void Update() {
        for (var i = 0; i < _glowLights.Count; i++) {
            _glowLights[i].OptimizedUpdate();
        }
    }

    public void Emit(ParticleSystem.EmitParams emitParams) {
        glowLightParticleSystem.Emit(emitParams, 1);
    }

    public void DeregisterGlowLight(GlowLightBehaviour glowLightBehaviour) {
        _glowLights.Remove(glowLightBehaviour);
    }
}

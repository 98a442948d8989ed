/*
 * Plays a serialized particle system when StartEvent is called.
 */
using UnityEngine;

public class PochaEffectEvent : MonoBehaviour {

    [SerializeField] private ParticleSystem effect;

    public void StartEvent() {
        effect.Play();
    }
}

using UnityEngine;

namespace EffectSys
{
    /// <summary>
    /// Particle piece of an effect, made from an EffParticle template. Effect reads the template's
    /// duration and life to know when the piece is done, and sets loop when the effect loops, so
    /// the emitter then never stops.
    /// </summary>
    public class ChildParticle : EffChild
    {
        public bool loop;
        public EffObj tParticle;

        float elapsed;

        public override void Init(Effect ownerTo, EffObj templateTo)
        {
            tParticle = templateTo;
            base.Init(ownerTo, templateTo);
        }

        /// <summary>True while new particles are still emitted: always when looping, else for duration seconds.</summary>
        public bool Emitting { get { return loop || elapsed < tParticle.duration; } }

        void Update()
        {
            elapsed += Time.deltaTime;
        }
    }
}

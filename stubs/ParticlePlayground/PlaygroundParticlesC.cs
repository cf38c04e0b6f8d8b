// Stand-in for Particle Playground's particle system component: nothing is drawn here; it holds the values set on it.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundParticlesC : MonoBehaviour
    {
        public float lifetime;
        public int particleCount;
        public List<PlaygroundTransformC> sourceTransforms = new List<PlaygroundTransformC>();
    }
}

// Stand-in for Particle Playground's source-transform entry: the transform particles are emitted from.
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundTransformC
    {
        public Transform transform;
    }
}

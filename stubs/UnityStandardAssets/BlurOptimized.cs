// Stand-in for Unity's Standard Assets image effect BlurOptimized (UnityStandardAssets.ImageEffects).
// Written from the client's calls only: a camera component that keeps its blur settings. The
// stand-in engine renders nothing, so the blur pass itself is not run.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        [Range(0, 2)]
        public int downsample = 1;

        [Range(0.0f, 10.0f)]
        public float blurSize = 3.0f;

        [Range(1, 4)]
        public int blurIterations = 2;

        public Shader blurShader = null;
    }
}

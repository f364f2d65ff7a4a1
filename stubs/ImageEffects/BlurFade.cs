// Stand-in for the BlurFade camera image effect (a full-screen blur whose strength is faded over
// time by the client's book intro). Written from the client's calls only: a component that keeps
// its blur size. The stand-in engine renders nothing, so no blur pass runs.
using UnityEngine;

public class BlurFade : MonoBehaviour
{
    /// <summary>Blur radius in pixels; 0 leaves the picture sharp.</summary>
    public float blurSize = 0f;
}

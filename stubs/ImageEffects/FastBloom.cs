// Stand-in for the FastBloom camera image effect (a mobile bloom post-process the client's book
// intro drives). Written from the client's calls only: a component that keeps its bloom settings.
// The stand-in engine renders nothing, so no bloom pass runs.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
    /// <summary>Brightness above which pixels bloom (0..1); BookPageMgr fades it to 0 and back.</summary>
    public float threshhold = 0.25f;
}

using UnityEngine;

/// <summary>
/// The camera blur put behind loading and scene-change screens: the pages switch it on, set
/// blurSize as they fade, and switch it off again. It keeps its settings for the camera's
/// image pass (the engine stand-in draws nothing, so no pass runs here).
/// </summary>
public class Blur : MonoBehaviour
{
    public int downsample = 1;
    public float blurSize = 3.0f;
    public int blurIterations = 2;
    public Shader blurShader = null;
}

using UnityEngine;

public class SwapResizable : MonoBehaviour {
#if UNITY_EDITOR
    [Range(0f, 1f)]
#endif
    float m_resizeRate = 1f;

    public float resizeRate {
        get {
            return Mathf.Min(m_resizeRate, 1f);
        }
        set {
            m_resizeRate = value;
        }
    }
}

/*
 * Swaps each renderer material's shader for the replacement that Info.DicReplacerClone maps to its
 * shader name, then fades the color's alpha linearly from 1 to 0 over timeLength seconds and
 * destroys the object.
 */
using UnityEngine;

public class JDRUnitCloned : MonoBehaviour {
    public Color col = Color.white;
    public float timeLength = 1f;
    private float timeLengthInv;
    private float timeToStart = 0f;

    protected void _change_shader() {
        var refs = GetComponent<Renderer>();
        var mats = refs.materials;
        foreach (var m in mats) {
            if (!Info.DicReplacerClone.TryGetValue(m.shader.name, out Shader replaceShader)) continue;
            m.shader = replaceShader;
        }
    }
    void Start () {
        _change_shader();
        timeToStart = Time.timeSinceLevelLoad;
        timeLengthInv = 1f / timeLength;
    }
    void Update () {
        // Checked before alpha is recomputed, so destruction happens one frame after alpha first
        // reaches zero; e.g. timeLength 2 gives alpha 0.5 at 1 s.
        if (col.a == 0f) {
            Destroy(gameObject);
        }
        var dt = Time.timeSinceLevelLoad - timeToStart;
        col.a = Mathf.Max(0, 1f - dt*timeLengthInv);
        foreach (var m in GetComponent<Renderer>().materials) {
            m.color = col;
        }
    }
}

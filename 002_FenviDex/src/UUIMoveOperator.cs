/*
 * Each frame, eases this RectTransform's anchored 3D position toward the entry of pos picked by
 * Index, also in edit mode; SetIndex switches the target.
 */
using UnityEngine;

[AddComponentMenu("UI/Extands/UUIMoveOperator")]
[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class UUIMoveOperator : MonoBehaviour
{
    RectTransform trans;
    public Vector3[] pos;
    public int Index = 0;
    public float dampping = 5f;
    // Use this for initialization
    void Start ()
    {
        trans = GetComponent<RectTransform>();
    }
	
    // Update is called once per frame
    void Update ()
    {
        if (pos == null || pos.Length == 0)
        {
            return;
        }
        // Out-of-range indices are clamped, so with three positions an Index of 7 becomes 2.
        if (Index < 0)
        {
            Index = 0;
        }
        if(Index>=pos.Length)
        {
            Index = pos.Length-1;
        }
        // Moves a fixed share of the remaining distance each frame: at 60 fps with dampping 5,
        // about 8%.
        trans.anchoredPosition3D = Vector3.Lerp(trans.anchoredPosition3D, pos[Index],Time.deltaTime* dampping);
    }

    /// <summary>设置当前坐标</summary>

    public void SetIndex(int index)
    {
        Index = index;
    }
}

/*
 * Editor component that holds one animation track for inspection.
 */
using UnityEngine;
using EffectSys;

public class EffAnimEditorObj : MonoBehaviour
{
    public EffAni curEffAnim;
    
    public void SetEffAnim(EffAni obj)
    {
        this.curEffAnim = obj;
    }
}

/*
 * Editor component that holds one template object for inspection.
 */
using UnityEngine;
using EffectSys;

public class EffObjEditorObj : MonoBehaviour
{
    public EffObj curEffObj;
 
    public void SetEffObj(EffObj obj)
    {
        this.curEffObj = obj;
    }
}

using UnityEngine;

namespace EffectSys
{
    /// <summary>
    /// Billboard piece of an effect, made from an EffBill template: it turns to face the main
    /// camera every frame, unless the template traces its own direction (trace_dir).
    /// </summary>
    public class ChildBillboard : EffChild
    {
        void LateUpdate()
        {
            if (template == null || template.trace_dir)
                return;
            var cam = Camera.main;
            if (cam == null)
                return;
            myTrans.rotation = cam.transform.rotation;
        }
    }
}

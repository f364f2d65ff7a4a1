/*
 * Shows a buff's field effect at this object's position: setting buffID to a real id looks up its
 * config and spawns that effect, and GetBuff removes it, spawns the buff's get effect in the same
 * place and resets buffID to -1.
 */
using UnityEngine;
using FastBuf;
using JClass;
using EffectSys;

public class BuffObject : MonoBehaviour
{
    EffectSys.Effect m_effIcon = null;
    short m_sBuffID;
    public short buffID
    {
        get
        {
            return m_sBuffID;
        }
        set
        {
            m_sBuffID = value;
            // -1 means no buff: it spawns nothing and leaves any earlier effect handle in
            // m_effIcon as it was.
            if(value != -1)
            {
                LabyrinthBuff_config buff = ConfigMgrHelper.GetLbyBuffInfo(value);
                if(buff!=null && buff.FieldEffect!= "-1")
                {
                    m_effIcon = EffManager.single.Add(buff.FieldEffect, base.transform.localPosition);
                }
            }
        }
    }

    public void GetBuff()
    {
        if(EffManager.single != null)
        {
            if (m_effIcon != null)
            {
                EffManager.single.RemoveEff(m_effIcon.uid);
            }
            LabyrinthBuff_config buff = ConfigMgrHelper.GetLbyBuffInfo(m_sBuffID);
            if (buff != null && buff.GetEffect != "-1")
            {
                EffManager.single.Add(buff.GetEffect, base.transform.localPosition);
            }
        }
        buffID = -1;
    }

    public UnityEngine.Vector2 GetPos()
    {
        Vector3 v3 = base.transform.localPosition;
        // Projects onto the ground plane, so local x and z become the 2D x and y.
        return new UnityEngine.Vector2(v3.x, v3.z);
    }
}

/*
 * Editor helper that rebuilds a skill template from an XML TextAsset as a plain GameObject tree
 * for inspection. BuildSkillObj clears the old tree and parses the template. It then creates one
 * GameObject per template object, named "name|parent|type", nests it under its parent and attaches
 * the object and its tracks as components. GetEffObjTypeText supplies the type part of each name.
 */
using UnityEngine;
using EffectSys;
using System.Collections.Generic;
using System.Linq;
using System;


public class SkillEditorObj : MonoBehaviour
{
    public TextAsset skillXmlFile;
    public EffTemplate CurTemplate;

    public void BuildSkillObj()
    {
        // Children are collected first, because destroying them while walking by index would shift
        // the remaining indices.
        var childLength = transform.childCount;
        var childs = new GameObject[childLength];
        for (int i = 0; i < childLength; i++)
            childs[i] = transform.GetChild(i).gameObject;

        foreach (var child in childs)
            DestroyImmediate(child);

        gameObject.name = skillXmlFile.name;
        // Editor mode is switched on before the template is parsed.
        EffObj.IsEditorMode = true;
        CurTemplate = new EffTemplate(skillXmlFile.name, skillXmlFile.text);

        List<GameObject> totalObj = new List<GameObject>();

        foreach (var effObj in CurTemplate.listObj)
        {
            GameObject obj = new GameObject(effObj.name + "|" + effObj.parent + "|" + GetEffObjTypeText(effObj));
            
            // Parents that Effect.LinkChild resolves at run time (Starter, UnitRef, UnitRefPos,
            // Link_) go straight under this object; others are found among objects built earlier,
            // so First throws if a parent appears later in listObj.
            if (effObj.parent == "UnitRef" || effObj.parent == string.Empty || effObj.parent == "UnitRefPos" || effObj.parent.IndexOf("Link_") == 0)
            {
                obj.transform.parent = this.transform;
            }
            else
            {
                var parentObj = totalObj.First(a => a.GetComponent<EffObjEditorObj>().curEffObj.name == effObj.parent);
                if (parentObj != null)
                    obj.transform.parent = parentObj.transform;
            }

            foreach (var ani in CurTemplate.listAni)
            {
                // Each track aimed at this object gets its own EffAnimEditorObj.
                if (ani.target == effObj.name)
                {
                    var anm = obj.AddComponent<EffAnimEditorObj>();
                    anm.SetEffAnim(ani);
                }
            }

            EffObjEditorObj comp = obj.AddComponent<EffObjEditorObj>();
            comp.SetEffObj(effObj);
            totalObj.Add(obj);
        }
    }

    public static string GetEffObjTypeText(EffObj effObj)
    {
        // Compares exact types, so a subclass of a listed type gets the empty string, and "Empty"
        // means a plain EffObj only.
        if (effObj.GetType() == typeof(EffPlane))
            return "Plane";
        else if (effObj.GetType() == typeof(EffBill))
            return "Billboard";
        else if (effObj.GetType() == typeof(EffParticle))
            return "Particle";
        else if (effObj.GetType() == typeof(EffTrail))
            return "Trailer";
        else if (effObj.GetType() == typeof(EffSlash))
            return "Slash";
        else if (effObj.GetType() == typeof(EffMesh))
            return "Mesh";
        else if (effObj.GetType() == typeof(EffLine))
            return "Line";
        else if (effObj.GetType() == typeof(EffRing))
            return "Ring";
        else if (effObj.GetType() == typeof(EffCurve))
            return "Curve";
        else if (effObj.GetType() == typeof(EffObj))
            return "Empty";
        return string.Empty;
    }
}

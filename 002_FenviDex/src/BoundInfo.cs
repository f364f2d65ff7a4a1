/*
 * Describes one bound sphere as a bone, a radius, an optional second bone and two offset vectors,
 * read from a Bound XML element. ToString writes the same values separated by pipes, with each
 * vector as x,y,z.
 */
using UnityEngine;
using System.Xml;
using Proto;


public class BoundInfo
{
    public string bone = string.Empty;
    public float  radius = 1.0f;
    public string bone_ex = string.Empty;
    public Vector3 pos = Vector3.zero;
    public Vector3 pos_ex = Vector3.zero;

    public BoundInfo(XmlElement elt)
    {
        bone = elt.GetAttribute("bone");
        // radius is required: a missing attribute gives an empty string, which float.Parse rejects
        // with an exception.
        radius = float.Parse(elt.GetAttribute("radius"), System.Globalization.CultureInfo.InvariantCulture);

        if(elt.HasAttribute("bone_ex"))
        {
            bone_ex = elt.GetAttribute("bone_ex");
        }

        if(elt.HasAttribute("pos"))
        {
            pos = Any.ReadStrVec3(elt.GetAttribute("pos"));
        }

        if(elt.HasAttribute("pos_ex"))
        {
            pos_ex = Any.ReadStrVec3(elt.GetAttribute("pos_ex"));
        }
    }

    public override string ToString()
    {
        string info = string.Empty;
        info += bone;
        info += "|";
        info += radius;
        info += "|";
        info += bone_ex;
        info += "|";
        info += pos.x + "," + pos.y + "," + pos.z;
        info += "|";
        info += pos_ex.x + "," + pos_ex.y + "," + pos_ex.z;
        return info;
    }
}

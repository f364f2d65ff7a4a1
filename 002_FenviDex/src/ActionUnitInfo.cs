/*
 * Holds per-unit movement, combat and display settings read from one XML element, plus a list of
 * bound spheres built from its Bound children. Read fills the fields from attributes, keeping the
 * default of any optional attribute that is absent, and passes each Bound child to the BoundInfo
 * constructor. The parameterless constructor keeps every default, and the XmlElement constructor
 * just runs Read on a fresh object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

public class ActionUnitInfo
{
    public string id = string.Empty;
    public float  move = 4.5f;
    public float  run = 5.0f;
    public bool heavy = false;
    public int max_atk = 3;
    public bool smart_roll = false;
    public bool static_angle = false;
    /// <summary>
    /// x and y act as the lower and upper bound of GetRandomScale, and z is not read there. It is
    /// replaced only when a size attribute is present.
    /// </summary>
    public Vector3 size = Vector3.one;
    public string eff = string.Empty;
    public string effMove = string.Empty;

    public float  roll_ani_time = 0.0f;
    public float  def_ani_time = 0.0f;
    public float tagout_time = 0.0f;
    public float ground = 0.0f;

    public List<BoundInfo> listBound = new List<BoundInfo>();

    public ActionUnitInfo()
    {

    }

    public ActionUnitInfo(XmlElement elt)
    {
        Read(elt);
    }

    public float GetRandomScale()
    {
        // Random.Range with float arguments can return either bound, so with the default
        // Vector3.one the scale is always 1.
        return UnityEngine.Random.Range(this.size.x, this.size.y);
    }

    public void Read(XmlElement elt)
    {
        // Read resets only listBound. The flags and optional fields keep their earlier values, so
        // calling Read twice on one object can carry values over from the first element.
        this.id   = elt.Name;
        // move is required: GetAttribute returns an empty string for a missing attribute, and
        // float.Parse then throws.
        this.move  = float.Parse(elt.GetAttribute("move"), CultureInfo.InvariantCulture);
        // run falls back to move, so move="3" with no run attribute gives run 3.
        this.run   = move;

        if(elt.HasAttribute("run"))
        {
            this.run   = float.Parse(elt.GetAttribute("run"), CultureInfo.InvariantCulture);
        }

        if(elt.HasAttribute("max_atk"))
        {
            this.max_atk = int.Parse(elt.GetAttribute("max_atk"));
        }

        if(elt.HasAttribute("ground"))
        {
            ground = float.Parse(elt.GetAttribute("ground"), CultureInfo.InvariantCulture);
        }

        // The flags are set by presence alone, so heavy="false" still sets heavy to true.
        if(elt.HasAttribute("heavy"))
        {
            heavy = true;
        }
        if(elt.HasAttribute("smart_roll"))
        {
            smart_roll = true;
        }

        if(elt.HasAttribute("static_angle"))
        {
            static_angle = true;
        }

        if(elt.HasAttribute("size"))
        {
            size = Any.ReadStrVec3(elt.GetAttribute("size"));
        }

        if(elt.HasAttribute("eff"))
        {
            eff = elt.GetAttribute("eff");
        }

        if(elt.HasAttribute("move_eff"))
        {
            effMove = elt.GetAttribute("move_eff");
        }
        if(elt.HasAttribute("roll_time"))
        {
            roll_ani_time = float.Parse(elt.GetAttribute("roll_time"), CultureInfo.InvariantCulture);
        }
        if(elt.HasAttribute("def_time"))
        {
            def_ani_time = float.Parse(elt.GetAttribute("def_time"), CultureInfo.InvariantCulture);
        }
        if(elt.HasAttribute("tagout_time"))
        {
            tagout_time = float.Parse(elt.GetAttribute("tagout_time"), CultureInfo.InvariantCulture);
        }

        listBound.Clear();
        XmlNodeList nodeList = elt.ChildNodes;
        foreach(XmlElement boundElt in nodeList)
        {
            if(boundElt.Name == "Bound")
            {
                // Only children named Bound are kept, in document order.
                listBound.Add(new BoundInfo(boundElt));
            }
        }
    }
}

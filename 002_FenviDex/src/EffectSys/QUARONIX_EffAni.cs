/*
 * Builds effect pieces and animation tracks from XML elements. EffLine, EffRing and EffCurve each
 * run _InheritFrom and then _ReadFrom on their element, and spawn a scene child by instantiating a
 * fixed prefab slot from EffManager.single and handing the object to EffChild.Init. EffAni maps an
 * animation element to an AniType through a static lookup table. It also builds a time-sorted list
 * of EventKeys and picks up options such as target, loop and extra. Reading depends on static
 * EffTemplate state (dicVirtual, default_ani_target, dicTimeOffset, eff_name_to_load) being set
 * before any of these objects are constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System;

namespace EffectSys
{
    public class EffLine : EffObj
    {
        /// <summary>
        /// _InheritFrom runs before _ReadFrom, so any field the element itself sets is assigned
        /// last and takes precedence over what inheritance put there.
        /// </summary>
        public EffLine(EffTemplate ownerTo,XmlElement elt)
        {
            owner = ownerTo;
            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        public override bool CreateChild(Effect owner)
        {
            // The prefab in slot 6 must carry an EffChild component, because Init is called on the
            // GetComponent result without a null check; the method returns true in every case that
            // does not throw.
            GameObject go = GameObject.Instantiate(EffManager.single.prefab[6]) as GameObject;
            EffChild child = go.GetComponent<EffChild>();
            child.Init(owner,this);
            return true;
        }

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);
            // GetAttribute gives an empty string when the attribute is missing, so end_parent is
            // always overwritten, even with empty.
            end_parent = elt.GetAttribute("end_parent");

            if (elt.HasAttribute("big_radian"))
            {
                //给出的值是弧度制的周长，要转换
                big_radian = 1.0f / float.Parse(elt.GetAttribute("big_radian"), CultureInfo.InvariantCulture);
            }
            
            if (elt.HasAttribute("small_radian"))
            {
                //给出的值是弧度制的周长，要转换
                small_radian = 1.0f / float.Parse(elt.GetAttribute("small_radian"), CultureInfo.InvariantCulture);
            }

            if (elt.HasAttribute("tile_x"))
            {
                // Tile counts are parsed with int.Parse and no culture, so a value such as "2.5"
                // throws FormatException instead of being logged.
                tile_x = int.Parse(elt.GetAttribute("tile_x"));
            }
            if (elt.HasAttribute("tile_y"))
            {
                tile_y = int.Parse(elt.GetAttribute("tile_y"));
            }

            if (elt.HasAttribute("sec_tile_change"))
            {
                // Unlike the tile counts, this float is parsed with the invariant culture, so
                // "0.5" reads the same on every machine locale.
                sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"), CultureInfo.InvariantCulture);
            }
        }
    }

    public class EffRing : EffObj
    {
        public EffRing(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;
            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        public override bool CreateChild(Effect owner)
        {
            // Same spawn path as EffLine but with prefab slot 7, which must also carry EffChild.
            GameObject go = GameObject.Instantiate(EffManager.single.prefab[7]) as GameObject;
            EffChild child = go.GetComponent<EffChild>();
            child.Init(owner, this);
            return true;
        }

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            if (elt.HasAttribute("tile_x"))
            {
                // The ring keeps the same tile attributes as the line, but it has no radian or
                // end_parent fields.
                tile_x = int.Parse(elt.GetAttribute("tile_x"));
            }
            if (elt.HasAttribute("tile_y"))
            {
                tile_y = int.Parse(elt.GetAttribute("tile_y"));
            }

            if (elt.HasAttribute("sec_tile_change"))
            {
                sec_tile_change = float.Parse(elt.GetAttribute("sec_tile_change"), CultureInfo.InvariantCulture);
            }

            if (elt.HasAttribute("width"))
            {
                width = float.Parse(elt.GetAttribute("width"), CultureInfo.InvariantCulture);
            }

            // Only the presence of the attribute counts: width_end_zero="false" still sets the
            // flag to true.
            if (elt.HasAttribute("width_end_zero"))
            {
                width_end_zero = true;
            }
            if (elt.HasAttribute("end_radius"))
            {
                // end_radius is left unchanged when the attribute is absent, so any value set
                // earlier through inheritance or defaults survives.
                end_radius = float.Parse(elt.GetAttribute("end_radius"), CultureInfo.InvariantCulture);
            }
        }
    }

    public class EffCurve : EffObj
    {
        public EffCurve(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;
            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        public override bool CreateChild(Effect owner)
        {
            // Curve children come from prefab slot 8.
            GameObject go = GameObject.Instantiate(EffManager.single.prefab[8]) as GameObject;
            EffChild child = go.GetComponent<EffChild>();
            child.Init(owner, this);
            return true;
        }

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            if (elt.HasAttribute("auto_euler"))
            {
                // Boolean.Parse accepts "true" or "false" in any letter case and throws on
                // anything else.
                auto_euler = Boolean.Parse(elt.GetAttribute("auto_euler"));
            }

            // These three targets are always assigned, so an absent attribute leaves an empty
            // string; note the XML attribute is named start_extra while the field is
            // tar_start_extra.
            tar_start_extra = elt.GetAttribute("start_extra");
            tar_end = elt.GetAttribute("tar_end");
            tar_end_extra = elt.GetAttribute("tar_end_extra");
        }
    }

    public class EffAni
    {
        //-------关键动画的数据必须是静态的-------
        public struct Interpret
        {
            //类型，目标指定参数指定，可以传数组
            //cmd在前，val在后
            //time一定在最后
            public AniType type;
            public List<string> cmds;
            public List<string> values;
        }
        /// <summary>
        /// Shared by all instances and filled once, on the first construction; keys are the
        /// lower-cased element name with its three-character prefix removed.
        /// </summary>
        public static Dictionary<string, Interpret> dicInter = null;
        //----------------------------------------
        
        public AniType type;
        //endable是集体终止所有带endable的动画
        public bool endable = true;
        //extra是给AniEvent使用的参数，记录时间，表现根据时间播放对应的资源
        public string extra = string.Empty;
        //一个EffAni中列表应当只有一种EventKey,只对应一个目标，对列表排序
        public List<EventSys.EventKey> listKey = new List<EventSys.EventKey>();
        public string target = string.Empty;
        //default_name防止target全部设置隐藏后无父物体可用
        public string default_name = string.Empty;
        public bool added_time_offset = false;
        public string option = string.Empty;

        public bool after_trace = false;
        public bool loop = false;
        public float loopLength;

        /// <summary>
        /// The table build happens even when elt is null, so EffAni(null) only initialises the
        /// table and returns an instance with default fields.
        /// </summary>
        public EffAni(XmlElement elt)
        {
            if(dicInter == null)
            {
                dicInter = new Dictionary<string, Interpret>();
                Interpret inter;
                inter = new Interpret();
                inter.type = AniType.Pos;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                inter.values.Add("z");
                dicInter.Add("pos", inter);
                inter = new Interpret();
                inter.type = AniType.PosX;
                inter.values = new List<string>();
                inter.values.Add("x");
                dicInter.Add("posx", inter);
                inter = new Interpret();
                inter.type = AniType.PosY;
                inter.values = new List<string>();
                inter.values.Add("y");
                dicInter.Add("posy", inter);
                inter = new Interpret();
                inter.type = AniType.PosZ;
                inter.values = new List<string>();
                inter.values.Add("z");
                dicInter.Add("posz", inter);
                inter = new Interpret();
                inter.type = AniType.Scale;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                inter.values.Add("z");
                dicInter.Add("scale", inter);
                inter = new Interpret();
                inter.type = AniType.ScaleX;
                inter.values = new List<string>();
                inter.values.Add("x");
                dicInter.Add("scalex", inter);
                inter = new Interpret();
                inter.type = AniType.ScaleY;
                inter.values = new List<string>();
                inter.values.Add("y");
                dicInter.Add("scaley", inter);
                inter = new Interpret();
                inter.type = AniType.ScaleZ;
                inter.values = new List<string>();
                inter.values.Add("z");
                dicInter.Add("scalez", inter);
                inter = new Interpret();
                // Rotation keys carry four numbers, an axis x, y, z plus angle, unlike euler,
                // which has three.
                inter.type = AniType.Rot;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                inter.values.Add("z");
                inter.values.Add("angle");
                dicInter.Add("rot", inter);
                inter = new Interpret();
                inter.type = AniType.Euler;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                inter.values.Add("z");
                dicInter.Add("euler", inter);
                inter = new Interpret();
                inter.type = AniType.Rate;
                inter.values = new List<string>();
                inter.values.Add("rate");
                dicInter.Add("rate", inter);
                inter = new Interpret();
                // Arrive reads the same "rate" attribute as Rate and differs only in its AniType.
                inter.type = AniType.Arrive;
                inter.values = new List<string>();
                inter.values.Add("rate");
                dicInter.Add("arrive", inter);
                inter = new Interpret();
                inter.type = AniType.Alpha;
                inter.values = new List<string>();
                inter.values.Add("a");
                dicInter.Add("alpha", inter);
                inter = new Interpret();
                inter.type = AniType.UV;
                inter.values = new List<string>();
                inter.values.Add("u");
                inter.values.Add("v");
                dicInter.Add("uv", inter);
                inter = new Interpret();
                inter.type = AniType.TexScale;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                dicInter.Add("texscale", inter);
                inter = new Interpret();
                inter.type = AniType.TexOffset;
                inter.values = new List<string>();
                inter.values.Add("x");
                inter.values.Add("y");
                dicInter.Add("texoffset", inter);
                inter = new Interpret();
                inter.type = AniType.Active;
                inter.values = new List<string>();
                inter.values.Add("active");
                dicInter.Add("active", inter);
                inter = new Interpret();
                // Event gets no values list; _ReadFrom never touches inter.values for Event keys,
                // building them from EventKey(item) instead.
                inter.type = AniType.Event;
                dicInter.Add("event", inter);
            }

            if (elt == null) return;

            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        /// <summary>
        /// Restores endable after a loop="true" option has cleared it.
        /// </summary>
        public void Endable()
        {
            endable = true;
        }

        /// <summary>
        /// The virtual element is read through the same _ReadFrom, so its keys enter listKey first.
        /// The constructor's later read of the element itself then merges its keys into that same
        /// list and overwrites options such as target.
        /// </summary>
        protected void _InheritFrom(XmlElement elt)
        {
            if (elt.HasAttribute("override"))
            {
                XmlElement vEffectElt;
                if (EffTemplate.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out vEffectElt))
                {
                    _ReadFrom(vEffectElt);
                }
                else
                {
                    GameDebug.LogError("can not found virtual effect '" + elt.GetAttribute("override") + "'");
                }
            }
        }

        void _ReadFrom(XmlElement elt)
        {
            Interpret inter;
            string name = elt.Name;
            // Virtual element names keep only the part after the first underscore, e.g.
            // "Virtual_AniPos" becomes "AniPos".
            if (name.IndexOf("Virtual_") > -1)
            {
                string[] nameParts = name.Split('_');
                name = nameParts[1];
            }

            // Substring(3) drops the three-character prefix, e.g. "AniPosX" becomes "posx" and
            // maps to AniType.PosX. An unknown name logs and leaves type and keys untouched.
            if (!dicInter.TryGetValue(name.Substring(3).ToLower(), out inter))
            {
                GameDebug.LogError("can not found ani name '" + elt.Name + "'");
                return;
            }

            type = inter.type;

            XmlNodeList childs = elt.ChildNodes;
            // Stays zero through the key loop; the per-target offset is only known once the Option
            // child has set target, so it is applied after the loop.
            float added_time = 0.0f;

            // foreach casts every child to XmlElement, so the element must contain only element
            // children; a comment or text node would throw InvalidCastException.
            foreach (XmlElement item in childs)
            {
                if (item.Name == "Option")
                {
                    if (item.HasAttribute("target"))
                    {
                        target = item.GetAttribute("target");
                    }
                    if (item.HasAttribute("extra"))
                    {
                        extra = item.GetAttribute("extra");
                    }
                    if (item.HasAttribute("option"))
                    {
                        option = item.GetAttribute("option");
                    }
                    // "endable" turns looping on but keeps the animation endable; "true" loops and
                    // clears endable; "false" stops looping; any other text throws from
                    // bool.Parse.
                    if (item.HasAttribute("loop"))
                    {
                        if (item.GetAttribute("loop") == "endable")
                        {
                            loop = true;
                        }
                        else
                        {
                            loop = bool.Parse(item.GetAttribute("loop"));
                            if (loop)
                            {
                                endable = false;
                            }
                        }
                    }
                    if (item.HasAttribute("after_trace"))
                    {
                        after_trace = bool.Parse(item.GetAttribute("after_trace"));
                    }
                    continue;
                }

                EventSys.EventKey key = new EventSys.EventKey();
                key.time = 0.0f;

                // On a missing or unreadable time TryParse stores 0, so the key lands at time zero
                // after the error is logged.
                if (!float.TryParse(item.GetAttribute("time"), out key.time)) GameDebug.LogError("can not read ani time");
                key.time += added_time;

                key.key = item.GetAttribute("key");
                // A missing or unrecognised alg falls through to Lin.
                string tmp = item.GetAttribute("alg");
                if (tmp == "inc")
                {
                    key.alg = EventSys.Alg.Inc;
                }
                else if (tmp == "dec")
                {
                    key.alg = EventSys.Alg.Dec;
                }
                else if (tmp == "bnc")
                {
                    key.alg = EventSys.Alg.Bnc;
                }
                else if (tmp == "set")
                {
                    key.alg = EventSys.Alg.Set;
                }
                else if (tmp == "dex")
                {
                    key.alg = EventSys.Alg.Dex;
                }
                else if (tmp == "dexa")
                {
                    key.alg = EventSys.Alg.DexA;
                }
                else
                {
                    key.alg = EventSys.Alg.Lin;
                }

                if (type == AniType.Event)
                {
                    // Event keys are replaced by an EventKey built from the whole element, so the
                    // time, key and alg set above are used only if that constructor reads them
                    // again.
                    key = new EventSys.EventKey(item);
                }
                else
                {
                    int inx = 0;
                    key.values = new float[inter.values.Count];
                    foreach (string value in inter.values)
                    {
                        key.values[inx] = 0.0f;
                        // A missing value attribute logs an error and leaves that slot at 0. The
                        // message shows target as read so far, which is empty if the Option child
                        // comes after this key.
                        if (!float.TryParse(item.GetAttribute(value), out key.values[inx]))
                        {
                            string error_path = "'" + EffTemplate.eff_name_to_load;
                            error_path += "' don't have param(Ani" + type.ToString() + "/" + value + ") target(" + target + ")";
                            GameDebug.LogError(error_path);
                        }
                        inx++;
                    }
                }
                //add sort
                bool inserted = false;
                // Inserts before the first key with a strictly later time, so equal times keep
                // document order. For example, with times 0, 1, 1 a new 1 goes last and a new 0.5
                // goes to index 1.
                for (int i = 0; i < listKey.Count; i++)
                {
                    if (listKey[i].time > key.time)
                    {
                        listKey.Insert(i, key);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted) listKey.Add(key);
            }

            if (target.Length == 0)
            {
                // Falls back to the template-wide default target when no Option child named one.
                target = EffTemplate.default_ani_target;
            }
            if (target.Length == 0)
            {
                GameDebug.LogError("Can not found Animation Target Name");
            }

            // default_name always takes the template default, whatever target was chosen, so a
            // fallback parent exists even when targets are hidden.
            default_name = EffTemplate.default_ani_target;
            if(default_name.Length == 0)
            {
                GameDebug.LogError("Can not found Animation Default Name");
            }

            float old_time = added_time;
            // TryGetValue stores 0 when the target has no entry. Because old_time is 0,
            // change_time is simply the target's offset, e.g. 0.5 shifts keys at 0 and 1 to 0.5
            // and 1.5.
            EffTemplate.dicTimeOffset.TryGetValue(target.ToLower(), out added_time);
            float change_time = added_time - old_time;

            if (change_time > 0)
            {
                // Every key currently in listKey is shifted, including keys added earlier by the
                // inherited virtual element; only positive offsets are applied.
                foreach (var item in listKey)
                {
                    item.time += change_time;
                }
            }

            // Span from first to last key, e.g. 0.5 to 1.5 gives 1.0. The element needs at least
            // one key child, because an empty listKey makes the index throw
            // ArgumentOutOfRangeException.
            loopLength = listKey[listKey.Count -1].time - listKey[0].time;
        }
    }
}

/*
 * Builds a reusable effect template from an XML string and spawns effect instances from it. The
 * constructor walks the root's child elements: named virtual, color and float entries go into
 * lookup tables, an Option element sets flags, and known visual tags and Ani* elements become
 * EffObj and EffAni entries. CreateEff clones the manager's effect prefab, adds one child per
 * object that passes CanRender, and then attaches the animation list. The static dicVirtual and
 * dicTimeOffset tables are shared by all templates; each constructor clears them before and after
 * parsing, so they only hold data while one template is being built.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;
using FastBuf;

namespace EffectSys
{
    public class EffTemplate
    {
        public static string default_ani_target = string.Empty;

        /// <summary>
        /// Static scratch table shared across templates; it is emptied at the start and end of
        /// every constructor, so it never carries entries from one template into another.
        /// </summary>
        public static Dictionary<string, float> dicTimeOffset = new Dictionary<string, float>();
        /// <summary>
        /// Virtual elements keyed by their lowercased name suffix; filled and cleared within a
        /// single constructor call, like dicTimeOffset.
        /// </summary>
        public static Dictionary<string, XmlElement> dicVirtual = new Dictionary<string, XmlElement>();
        public static string eff_name_to_load = string.Empty;


        /// <summary>
        /// The three fields below keep their defaults unless an Option element supplies the
        /// matching attribute.
        /// </summary>
        public bool ignoreTimeScale = false;
        public bool consumeOne = false;
        public int layer;
        private static Dictionary<string, int> ur;

        /// <summary>
        /// Per-template named colors and floats, keyed by the lowercased part of the element name
        /// after its Color_ or Float_ prefix.
        /// </summary>
        public Dictionary<string, Vector3> dicColor = new Dictionary<string, Vector3>();
        public Dictionary<string, float> dicFloat = new Dictionary<string, float>();
        public string name = "unknown";

        /// <summary>
        /// Filled in document order by the constructor; CreateEff reads listObj for children and
        /// passes listAni to the instance.
        /// </summary>
        public List<EffAni> listAni = new List<EffAni>();
        public List<EffObj> listObj = new List<EffObj>();
        public EffTemplate(string nameSet, string strEff)
        {
            // Lowercased because CanRender uses this name as the key into
            // EffManager.single.effMgrDic.
            this.name = nameSet.ToLower();
            eff_name_to_load = name;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading the string does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(strEff);
            XmlElement xmlRoot = xmlDoc.DocumentElement;
            XmlNodeList nodeList = xmlRoot.ChildNodes;
            // Cleared before parsing so virtual entries from a previously built template cannot be
            // matched by this one.
            dicVirtual.Clear();
            dicTimeOffset.Clear();
            foreach (XmlNode node in nodeList)
            {
                // Comment nodes are skipped; every other child is cast straight to XmlElement.
                if (node.GetType() == typeof(XmlComment))
                {
                    continue;
                }             
                XmlElement element = (XmlElement)node;
                string str = element.Name;
                
                int i = str.IndexOf("Virtual_");
                if (i > -1)
                {
                    // Drops the 8-character "Virtual_" prefix, so Virtual_Glow is stored under
                    // "glow".
                    str = str.Substring(8).ToLower();                    
                    // When a key is duplicated, the error is logged and the first element is kept.
                    if (dicVirtual.ContainsKey(str))
                    {
                        GameDebug.LogError("already exist virtual '" + str + "'");
                        continue;
                    }
                    dicVirtual.Add(str, element);
                    continue;
                }
                i = str.IndexOf("Color_");
                if (i > -1)
                {
                    str = str.Substring(6).ToLower();
                    if (dicColor.ContainsKey(str))
                    {
                        GameDebug.LogError("already exist color '" + str + "'");
                        continue;
                    }
                    // Missing channels stay at 1, so an element with only r="0.5" yields (0.5, 1,
                    // 1).
                    Vector3 clr = Vector3.one;
                    if (element.HasAttribute("r"))
                    {
                        clr.x = float.Parse(element.GetAttribute("r"), CultureInfo.InvariantCulture);
                    }
                    if (element.HasAttribute("g"))
                    {
                        clr.y = float.Parse(element.GetAttribute("g"), CultureInfo.InvariantCulture);
                    }
                    if (element.HasAttribute("b"))
                    {
                        clr.z = float.Parse(element.GetAttribute("b"), CultureInfo.InvariantCulture);
                    }
                    dicColor.Add(str, clr);
                    continue;
                }
                i = str.IndexOf("Float_");
                if (i > -1)
                {
                    str = str.Substring(6).ToLower();
                    if (dicFloat.ContainsKey(str))
                    {
                        GameDebug.LogError("already exist float '" + str + "'");
                        continue;
                    }
                    // InvariantCulture makes "0.5" parse the same way whatever the device locale
                    // is.
                    dicFloat.Add(str, float.Parse(element.GetAttribute("value"), CultureInfo.InvariantCulture));
                    continue;
                }

                switch (str)
                {
                    case "Option":
                        if (element.HasAttribute("IgnoreTimeScale"))
                        {
                            // bool.Parse accepts "true" or "false" in any letter case; any other
                            // text throws and aborts the constructor.
                            ignoreTimeScale = bool.Parse(element.GetAttribute("IgnoreTimeScale"));
                        }
                        if (element.HasAttribute("ConsumeOne"))
                        {
                            consumeOne = bool.Parse(element.GetAttribute("ConsumeOne"));
                        }
                        if (element.HasAttribute("Layer"))
                        {
                            layer = int.Parse(element.GetAttribute("Layer"));
                        }
                        break;
                    // Each visual tag maps to its own EffObj subclass, which reads its settings
                    // from the element and can look back at this template.
                    case "Empty":   //空的EFF对象
                        listObj.Add(new EffObj(this, element));
                        break;
                    case "Plane":   //平面
                        listObj.Add(new EffPlane(this, element));
                        break;
                    case "Billboard":           //billboard
                        listObj.Add(new EffBill(this, element));
                        break;
                    case "Particle":            //粒子
                        listObj.Add(new EffParticle(this, element));
                        break;
                    case "Trailer":         //拖尾
                        listObj.Add(new EffTrail(this, element));
                        break;
                    case "Slash":           //刀光
                        listObj.Add(new EffSlash(this, element));
                        break;
                    case "Mesh":            //模型
                        listObj.Add(new EffMesh(this, element));
                        break;
                    case "Line":            //线段
                        listObj.Add(new EffLine(this, element));
                        break;
                    case "Ring":            //圆环
                        listObj.Add(new EffRing(this, element));
                        break;
                    case "Curve":
                        listObj.Add(new EffCurve(this, element));
                        break;
                    default:
                        {
                            // Position 0 means the tag name starts with "Ani".
                            if (element.Name.IndexOf("Ani") == 0)
                            {
                                EffAni ani = new EffAni(element);
                                // Keyframed animations are kept only when they have at least two
                                // keys; Active and Event types are kept even with fewer.
                                if (ani.listKey.Count > 1 || ani.type == AniType.Active || ani.type == AniType.Event)
                                {
                                    listAni.Add(ani);
                                }
                            }
                            else
                            {
                                // Unknown tags are logged with the template name and skipped, and
                                // parsing continues with the next element.
                                GameDebug.LogError("Strange element '" + element.Name + "' , the file' name is " + name);
                            }
                        }
                        break;
                }
            }
            // Cleared again so the static tables do not keep references to this document's
            // elements after construction.
            dicVirtual.Clear();
            dicTimeOffset.Clear();
            xmlDoc = null;
        }

        public Effect CreateEff(int uid, Transform transUnit, Vector3 pos, bool loop)
        {
            // Every instance starts as a clone of the manager's shared effect prefab, configured
            // from this template.
            GameObject objRoot = GameObject.Instantiate(EffManager.single.effect) as GameObject;
            Effect eff = objRoot.GetComponent<Effect>();            
            eff.is_loop = loop;
            eff.template = this;
            eff.Init(uid, transUnit, pos);
            foreach (EffObj bj in listObj)
            {
                // Objects rejected by the quality settings get no child at all in this instance.
                if (CanRender(bj.name))
                {
                    bj.CreateChild(eff);
                }
            }            
            // Animations are attached only after all children exist. Passing by ref lets Attach
            // reassign the template's list field.
            eff.Attach(ref listAni);
            return eff;
        }

        //在预加载的时候把贴图都绑定上，以避免加载后资源的分散化和资源的浪费
        public void PoolTextures(bool onlyScene)
        {
            foreach (EffObj obj in listObj)
            {
                // Objects without a texture name have nothing to pool.
                if (string.IsNullOrEmpty(obj.tex_name))
                {
                    continue;
                }
                // onlyScene chooses Pool.InScene over Pool.Unlimited for the same texture fetched
                // through GetTex.
                if (onlyScene)
                {
                    Pool.InScene(EffManager.single.GetTex(obj.tex_name, Pool.ResLinkObj), false);
                }
                else
                {
                    Pool.Unlimited(EffManager.single.GetTex(obj.tex_name, Pool.ResLinkObj), false);
                }
            }
        }

        public bool CanRender(string key)
        {
            // Defaults to rendering when the config has no entry for this template name and object
            // key.
            bool bRet = true;

            System.Collections.ArrayList ret = ConfigMgr.getInstance().getList<SkillEffMgr_config>();

            if (EffManager.single.effMgrDic.ContainsKey(name) && EffManager.single.effMgrDic[name].ContainsKey(key))
            {
                int renderLevel = EffManager.single.effMgrDic[name][key];
                // Level 4 ignores battle quality and follows the particle on/off setting only.
                if(renderLevel == 4)
                {
                    bRet = Info.OpenParticle;
                }
                else
                {
                    // An object renders when its level is at most quality + 1; with
                    // QualityOfBattle 1, levels up to 2 render and level 3 is hidden.
                    bRet = (renderLevel <= Info.QualityOfBattle + 1);
                }
            }

            return bRet;
        }
    }
}

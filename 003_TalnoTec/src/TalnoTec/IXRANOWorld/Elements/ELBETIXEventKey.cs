/*
 * Holds one timed event key of an effect animation, built from an XML element's attributes: a key
 * name that selects a handler, an interpolation mode, numbered commands and values, named float
 * entries, and pass and ban filters. Run checks the filters against the caller's filter string,
 * looks the key up in the skill manager's dicRunable table and calls the handler it finds with the
 * unit, child, this key, the animation and the skill. The setters and AddValue let other code
 * build or adjust keys after construction, and SelfIndexInAni finds the key's position in an
 * animation's key list.
 */
namespace TalnoTec.IXRANOWorld.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using EngineCore;
    using JDRModel;

    public class JDREventKey
    {
        /// <summary>
        /// Static counter shared by all instances; the XML constructor takes its uid from it and
        /// then increments it.
        /// </summary>
        private static int new_uid;

        public Alg alg { get; private set; }

        public string[] cmds { get; private set; }

        /// <summary>
        /// Named float entries parsed from the 'bool' attribute or added through AddValue; an entry
        /// written without a ':' value holds 0.
        /// </summary>
        public Dictionary<string, float> dicBool { get; private set; }

        public string key { get; private set; }

        public List<string> listBanFilter { get; private set; }

        public List<string> listPassFilter { get; private set; }

        /// <summary>
        /// Stays -1 until Setmake_eff_uid assigns an id.
        /// </summary>
        public int make_eff_uid { get; private set; }

        public float time { get; private set; }

        /// <summary>
        /// Stays float.MinValue unless a repeat_time attribute is present.
        /// </summary>
        public float time_to_repeat { get; private set; }

        public int uid { get; private set; }

        public float[] values { get; private set; }

        public void SetValues(float[] vals)
        {
            this.values = vals;
        }

        public void Setmake_eff_uid(int id)
        {
            this.make_eff_uid = id;
        }

        public void SetKey(string key)
        {
            this.key = key;
        }

        public void SetAlg(Alg a)
        {
            this.alg = a;
        }

        internal void SetTime(float time)
        {
            this.time = time;
        }

        /// <summary>
        /// Sets the defaults that any instance keeps unless later code overrides them: Lin
        /// interpolation, key "unknown", empty filter lists and dictionary, make_eff_uid -1 and
        /// time_to_repeat float.MinValue.
        /// </summary>
        public JDREventKey()
        {
            this.uid = new_uid++;
            this.alg = Alg.Lin;
            this.key = "unknown";
            this.listBanFilter = new List<string>();
            this.listPassFilter = new List<string>();
            this.make_eff_uid = -1;
            this.time_to_repeat = float.MinValue;
            this.uid = -1;
            this.dicBool = new Dictionary<string, float>();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so any attribute missing from the element keeps
        /// its default.
        /// </summary>
        public JDREventKey(XmlElement elt) : this()
        {
            this.uid = new_uid++;
            int length = 0;
            int valueCount = 0;
            // First pass only sizes the arrays as the highest cmdN or valN suffix plus one: cmd0
            // and cmd2 give a length of 3, leaving cmds[1] null and unset values at 0. Any
            // attribute whose name starts with cmd or val but has no integer after those three
            // letters makes int.Parse throw.
            for (int i = 0; i < elt.Attributes.Count; i++)
            {
                string name = elt.Attributes[i].Name;
                if (name.StartsWith("cmd"))
                {
                    length = Mathf.Max(length, int.Parse(name.Substring(3)) + 1);
                    continue;
                }
                if (name.StartsWith("val"))
                {
                    valueCount = Mathf.Max(valueCount, int.Parse(name.Substring(3)) + 1);
                }
            }
            this.cmds = new string[length];
            this.values = new float[valueCount];
            // Second pass fills the fields; attribute names that match none of the checks below
            // are ignored.
            for (int j = 0; j < elt.Attributes.Count; j++)
            {
                string attributeName = elt.Attributes[j].Name;
                if (attributeName == "key")
                {
                    this.key = elt.Attributes[j].Value;
                    continue;
                }
                if (attributeName == "time")
                {
                    // float.Parse here and below reads the text using the current culture's number
                    // format.
                    this.time = float.Parse(elt.Attributes[j].Value);
                    continue;
                }
                if (attributeName == "repeat_time")
                {
                    this.time_to_repeat = float.Parse(elt.Attributes[j].Value);
                    continue;
                }
                if (attributeName == "alg")
                {
                    string algName = elt.Attributes[j].Value;
                    // Only inc, dec and bnc are recognized; any other text falls back to Alg.Lin.
                    if (algName == "inc")
                    {
                        this.alg = Alg.Inc;
                    }
                    else if (algName == "dec")
                    {
                        this.alg = Alg.Dec;
                    }
                    else if (algName == "bnc")
                    {
                        this.alg = Alg.Bnc;
                    }
                    else
                    {
                        this.alg = Alg.Lin;
                    }
                    continue;
                }
                if (attributeName.StartsWith("cmd"))
                {
                    int cmdIndex = int.Parse(attributeName.Substring(3));
                    this.cmds[cmdIndex] = elt.Attributes[j].Value;
                    continue;
                }
                if (attributeName.StartsWith("val"))
                {
                    int valueIndex = int.Parse(attributeName.Substring(3));
                    this.values[valueIndex] = float.Parse(elt.Attributes[j].Value);
                    continue;
                }
                if (attributeName == "bool")
                {
                    // Entries are '/'-separated, each name or name:value, so 'a:1.5/b' stores
                    // a=1.5 and b=0; an entry starting with ':' is stored whole with 0, and
                    // Dictionary.Add throws if a name repeats.
                    string[] boolEntries = elt.Attributes[j].Value.Split(new char[] { '/' });
                    if (boolEntries != null)
                    {
                        foreach (string entry in boolEntries)
                        {
                            int index = entry.IndexOf(":");
                            if (index <= 0)
                            {
                                this.dicBool.Add(entry, 0f);
                            }
                            else
                            {
                                this.dicBool.Add(entry.Substring(0, index), float.Parse(entry.Substring(index + 1)));
                            }
                        }
                    }
                    continue;
                }
                if (attributeName == "filter")
                {
                    // Names are '/'-separated; a leading '!' sends the rest to the ban list, the
                    // others go to the pass list, and empty pieces are skipped, so 'fire/!ice'
                    // passes fire and bans ice.
                    string[] strArray = elt.Attributes[j].Value.Split(new char[] { '/' });
                    if (strArray != null)
                    {
                        foreach (string str in strArray)
                        {
                            if (str.Length != 0)
                            {
                                if (str[0] == '!')
                                {
                                    this.listBanFilter.Add(str.Substring(1));
                                }
                                else
                                {
                                    this.listPassFilter.Add(str);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws if nameTo is already present.
        /// </summary>
        internal void AddValue(string nameTo, float value)
        {
            this.dicBool.Add(nameTo, value);
        }

        public bool Contains(string nameTo)
        {
            return this.dicBool.ContainsKey(nameTo);
        }

        /// <summary>
        /// Returns 0 for a missing name because TryGetValue leaves the out value at its default;
        /// Contains tells that apart from a stored 0.
        /// </summary>
        public float GetValue(string nameTo)
        {
            float value;
            this.dicBool.TryGetValue(nameTo, out value);
            return value;
        }

        /// <summary>
        /// The ban list is checked only for a non-empty filter; a non-empty pass list then requires
        /// a non-empty filter that matches one of its entries exactly. With 'fire/!ice', filter
        /// 'ice' stops at the ban check, '' or 'earth' fails the pass check, and 'fire' goes on to
        /// dispatch.
        /// </summary>
        public void Run(JDRSkillManager manager, JDRUnit unit, EffectChild child, string filter, JDRSkill skill, JDREffectTemplate.EffAni effAni = null)
        {
            if (!string.IsNullOrEmpty(filter))
            {
                foreach (string banned in this.listBanFilter)
                {
                    if (banned == filter)
                    {
                        return;
                    }
                }
            }
            if (this.listPassFilter.Count > 0)
            {
                if (string.IsNullOrEmpty(filter))
                {
                    return;
                }
                bool filterPassed = false;
                foreach (string passed in this.listPassFilter)
                {
                    if (passed == filter)
                    {
                        filterPassed = true;
                        break;
                    }
                }
                if (!filterPassed)
                {
                    return;
                }
            }
            CallEvent method = null;
            manager.dicRunable.TryGetValue(this.key, out method);
            // With no handler registered for the key, it logs an error unless the key is
            // 'nothing', and does nothing else.
            if (method == null)
            {
                if (this.key != "nothing")
                {
                    JDRDebug.LogError("can not found runable '" + this.key + "'");
                }
            }
            else if ((unit != null) && unit.Enabled)
            {
                // The handler runs only for a non-null, enabled unit and receives this key, so it
                // can read cmds, values and dicBool.
                method(unit, child, this, effAni, skill);
            }
        }

        /// <summary>
        /// Compares by reference, so a separate key with equal contents is not found; returns the
        /// first matching position, or 0xff when absent.
        /// </summary>
        public byte SelfIndexInAni(JDREffectTemplate.EffAni effAni)
        {
            int count = effAni.listKey.Count;
            for (int i = 0; i < count; i++)
            {
                if (this == effAni.listKey[i])
                {
                    return (byte) i;
                }
            }
            return 0xff;
        }
    }
}

/*
 * Holds one keyframe of an animation event: its key kind, time, cmd strings, val numbers, named
 * flags and filters, all read from XML attributes. Handlers are registered in a static table per
 * key name. Run checks the filters, looks up the handler for key and calls it with the unit
 * transform. Every instance takes a uid from a shared counter starting at 0.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using EffectSys;
namespace EventSys
{
    public class EventKey
    {
        static private Dictionary<string, CallEvent> dicRunable = new Dictionary<string, CallEvent>();
        static private int new_uid = 0;

        public string key = "unknown";
        public string[] cmds;
        public float[] values;
        public float time;
        public Alg alg;
        public List<string> listBanFilter = new List<string>();
        public List<string> listPassFilter = new List<string>();
        public Dictionary<string, float> dicBool = new Dictionary<string, float>();

        public int make_eff_uid = -1;
        /// <summary>
        /// At float.MinValue, AniEvent's check that elapsed is below this value is never true, so
        /// the key never repeats.
        /// </summary>
        public float time_to_repeat = float.MinValue;
        
        public int uid = -1;

        private CallEvent runable;

        public EventKey()
        {
            this.uid = EventKey.new_uid;
            EventKey.new_uid++;
        }

        public EventKey(XmlElement elt)
        {
            this.uid = EventKey.new_uid;
            EventKey.new_uid++;
            // The first pass sizes the arrays as largest index + 1. With cmd0 and cmd2, cmds has
            // length 3 and cmds[1] stays null. A non-numeric suffix throws in int.Parse.
            int count = 0;
            int countVal = 0;
            for (int i = 0; i < elt.Attributes.Count; i++ )
            {
                string name = elt.Attributes[i].Name;
                if (name.StartsWith("cmd"))
                {
                    count = UnityEngine.Mathf.Max(count, int.Parse(name.Substring(3)) + 1);
                }
                else if (name.StartsWith("val"))
                {
                    countVal = UnityEngine.Mathf.Max(countVal, int.Parse(name.Substring(3)) + 1);
                }
            }

            cmds = new string[count];
            values = new float[countVal];

            for (int i = 0; i < elt.Attributes.Count; i++)
            {
                string name = elt.Attributes[i].Name;
                if (name == "key")
                {
                    key = elt.Attributes[i].Value;
                }
                else if (name == "time")
                {
                    time = float.Parse( elt.Attributes[i].Value );
                }
                else if (name == "repeat_time")
                {
                    time_to_repeat = float.Parse(elt.Attributes[i].Value);
                }
                else if(name == "alg")
                {
                    string sAlg = elt.Attributes[i].Value;
                    // Any other value, including an empty one, becomes Lin.
                    if(sAlg == "inc")
                    {
                        alg = Alg.Inc;
                    }
                    else if(sAlg == "dec")
                    {
                        alg = Alg.Dec;
                    }
                    else if(sAlg == "bnc")
                    {
                        alg = Alg.Bnc;
                    }
                    else
                    {
                        alg = Alg.Lin;
                    }

                }
                else if (name.StartsWith("cmd"))
                {
                    int idxCmd = int.Parse(name.Substring(3));
                    cmds[idxCmd] = elt.Attributes[i].Value;
                }
                else if (name.StartsWith("val"))
                {
                    int idxVal = int.Parse(name.Substring(3));
                    values[idxVal] = float.Parse( elt.Attributes[i].Value );
                }
                else if(name == "bool")
                {
                    // "head_res/rand_ex:1" gives head_res = 0 and rand_ex = 1. An entry starting
                    // with ':' is stored whole with 0. A repeated name throws in Add.
                    string[] name_bools = elt.Attributes[i].Value.Split(new char[]{'/'});
                    if (name_bools != null)
                    {
                        foreach (string name_bool in name_bools)
                        {
                            int idx = name_bool.IndexOf(":");
                            if (idx > 0)
                            {
                                dicBool.Add(name_bool.Substring(0, idx), float.Parse(name_bool.Substring(idx + 1)));
                            }
                            else
                            {
                                dicBool.Add(name_bool, 0f);
                            }
                        }
                    }
                }
                else if(name == "filter")
                {
                    string[] filters = elt.Attributes[i].Value.Split(new char[]{'/'});
                    if(filters != null)
                    {
                        foreach(string filter in filters)
                        {
                            if(filter.Length == 0)
                            {
                                continue;
                            }

                            // "!x" bans x and any other piece allows it. Empty pieces, as from
                            // "a//b", are skipped.
                            if(filter[0] == '!')
                            {
                                listBanFilter.Add(filter.Substring(1));
                            }
                            else
                            {
                                listPassFilter.Add(filter);
                            }
                        }
                    }
                }
            }
        }

        public void AddValue(string nameTo, float value)
        {
            // Uses Add, so a name already present throws.
            dicBool.Add(nameTo, value);
        }

		static public void RegisterRunable(string name, CallEvent runable)
		{
			// Registering a handler that is already stored is ignored. A different handler under a
			// taken name logs an error and the first one is kept.
			if(dicRunable.ContainsKey(name) && !dicRunable.ContainsValue(runable))
			{
				GameDebug.LogError("Duplicated key used! " + name);
			}
			else if(!dicRunable.ContainsKey(name))
			{
				dicRunable.Add(name, runable);
			}
		}

		static public void UnregisterRunable(string name)
		{
			dicRunable.Remove(name);
		}
		
		public bool Contains(string nameTo)
		{
			return dicBool.ContainsKey(nameTo);
		}
		
		public float GetValue(string nameTo)
		{
			float val = 0f;
			dicBool.TryGetValue(nameTo, out val);
			return val;
		}

		/// <summary>
		/// A non-empty filter on the ban list stops the run. If the pass list is not empty, only a
		/// matching filter gets through, and a null or empty one does not. AniEvent.Update passes
		/// null, so keys with pass filters never run from there.
		/// </summary>
		public void Run(UnityEngine.Transform transUnit, string filter, int skillUid, EffAni effAni = null)
		{
		    bool noFilter = string.IsNullOrEmpty(filter);
			if(!noFilter) 
			{
                foreach (string ban_name in listBanFilter)
				{
					if (ban_name == filter)
					{
						return;
					}
				}
			}

			if(listPassFilter.Count > 0)
			{
			    if ( noFilter )
				{
					return;
				}
				
                bool passed = false;
                foreach (string pass_name in listPassFilter)
				{
					if (pass_name != filter)
					{
						continue;
					}					
					passed = true;
					break;
				}
				
				if(!passed)
				{
					return;
				}
			}

			// The handler is looked up again on every call. A key with no handler, or a call with
			// a null transform, does nothing.
			dicRunable.TryGetValue(key, out runable);

			if(runable == null)
			{
				return;
			}
            //这里是事件开始执行的真正调用
            if (null != transUnit)
            {
                runable(transUnit, this, skillUid,effAni);
            }
		}

        //这个方法会查找effAni下的索引号
        public byte SelfIndexInAni(EffAni effAni)
        {
            // Matches by reference and returns 255 if the key is absent. Indexes above 255 wrap in
            // the byte cast, so 256 becomes 0.
            int length = effAni.listKey.Count;
            for (int i = 0; i < length; ++i)
            {
                if (this == effAni.listKey[i])
                {
                    return (byte)i;
                }
            }
            return 255;
        }
	}
}

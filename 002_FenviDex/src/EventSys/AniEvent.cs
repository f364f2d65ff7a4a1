/*
 * Parses one animation event XML into an ordered list of EventKeys, plus sets of effect and sound
 * names. It then fires those keys as elapsed time moves on. The constructor reads the root's
 * children in document order and ignores everything after TheEnd. Update runs every key whose time
 * has come and moves a caller-held index forward. Reverse moves that index back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
namespace EventSys
{
	public class AniEvent
	{
		public int num_make_eff = 0;
		public HashSet<string> listEff = new HashSet<string>();

        public HashSet<string> listSndHeadBody = new HashSet<string>();
        public HashSet<string> listSndHeadRes = new HashSet<string>();
        public HashSet<string> listSndPure = new HashSet<string>();

        public float range = 0f;
		public List<EventKey> listKey = new List<EventKey>();

		public AniEvent(string xml)
		{
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.LoadXml(xml);
			
			XmlElement root = xmldoc.DocumentElement;
			XmlNodeList nodeList = root.ChildNodes;

			bool read_range = false;
			bool end = false;
			// Only charge keys earlier in the document count. A make_eff key timed at or after the
			// latest one gets an after_charge flag.
			float chargeTime = float.MaxValue; // can use eff when charging

			foreach (XmlNode node in nodeList)
			{
				if (end)
				{
					continue;
				}

				if (node.GetType() != typeof(XmlElement))
				{
					// comment
					if (node.GetType() == typeof(XmlComment))
					{
						continue;
					}
					else
					{
						GameDebug.LogError("Something wrong!!!");
						continue;
					}
				}

				XmlElement elt = (XmlElement)node;
				string nameElt = elt.Name;

				if (nameElt.StartsWith("Key"))
				{
					EventKey val = new EventKey(elt);
					if(val.key == "make_eff")
					{
						// Effects are numbered 0, 1, 2 in document order, and cmd0 names the
						// effect.
						val.make_eff_uid = num_make_eff;
						this.listEff.Add(val.cmds[0]);
						num_make_eff++;

						if(chargeTime <= val.time)
						{
							val.AddValue("after_charge", 0f);
						}
					}
					else if(val.key == "audio")
					{
						string sd = val.cmds[0];
						if(val.Contains("head_res"))
						{
							this.listSndHeadRes.Add(sd);
						}
						else if(val.Contains("head_body"))
						{
							this.listSndHeadBody.Add(sd);
						}
						else
						{
							this.listSndPure.Add(sd);
							
                            // 可能会随机 如1001_attack_3ex 1001_attack_3
                            if (val.Contains("rand_ex"))
							{
								this.listSndPure.Add(sd + "ex");
							}
						}

					}
					else if(val.key == "charge")
					{
						chargeTime = val.values[0];
					}

					listKey.Add(val);

					// The first push key with two or more values sets range. With values 2 and 1,
					// range = 2 * 0.5 + 1 = 2. Whichever of Option Range and that push key comes
					// later in the document wins.
					if(read_range == false && val.key == "push")

					{
						if(val.values.Length > 1)
						{
							read_range = true;
							range = (val.values[0] * 0.5f) + val.values[1];
						}
					}
				}
				else if (nameElt.StartsWith("Option"))
				{
					if (elt.HasAttribute("Range"))
					{
						range = float.Parse(elt.GetAttribute("Range"));
					}
				}
				else if (nameElt.StartsWith("TheEnd"))
				{
					end = true;
				}
				else
				{
					GameDebug.LogError("Unknown event '" + nameElt + "'");
				}
			}
		}

		public void Reverse(ref int idxLast, float elapsed)
		{
            // Always steps back at least one. It stops at the last earlier key whose time is below
            // elapsed, or at -1. With times 0, 1, 2, idxLast 2 and elapsed 0.5, the result is 0.
            int next = idxLast - 1;
			for(/*Empty*/; next > -1 && elapsed <= listKey[next].time; next--/*Empty*/)
			{
				// Empty loop local
			}
			idxLast = next;
		}

		public float GetTime(int idx)
		{
			if(idx < 0 || idx >= listKey.Count)
			{
				return 0f;
			}

			return listKey[idx].time;
		}

		/// <summary>
		/// idxLast is the last key already run, -1 before the first. Keys are expected in time
		/// order.
		/// </summary>
		public void Update(ref int idxLast, float elapsed, Transform transUnit, int skillUid)
		{
            //往前
			int next = idxLast + 1;

			if(next > listKey.Count - 1)
			{
				return;
			}
			while(elapsed >= listKey[next].time)
			{
                //控制repeat
                if (elapsed < listKey[next].time_to_repeat)
                {
                    idxLast = next - 1 - (int)listKey[next].values[0];
                    break;
                }


                idxLast = next;

				listKey[next].Run(transUnit, null, skillUid);

				// in case, reverse
				if(idxLast < next)
				{
					break;
				}

				next++;

				if(next > listKey.Count - 1)
				{
					break;
				}
			}
		}
	}
}

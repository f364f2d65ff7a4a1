/*
 * Keeps one persistent store of animation event XML, keyed by lowercase asset name, and parses an
 * entry into an AniEvent the first time it is asked for. Awake fills the text table from the three
 * inspector arrays through BundleMgr. GetAniEvents caches each parsed result. Reload replaces a
 * cached parse and records its name, and FlushReloaded reports that name once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EventSys;
namespace ContainerSys
{
	public class EventContainer : MonoBehaviour
	{
		public static EventContainer single;
		/// <summary>
		/// Set by the first instance and never reset here. Any later instance destroys its own
		/// GameObject in Awake, even after single has been cleared.
		/// </summary>
		private static bool created = false;
		private Dictionary<string, AniEvent> dicEvents = new Dictionary<string, AniEvent>();
        private Dictionary<string, TextAsset> dicTA = new Dictionary<string, TextAsset>();
		public TextAsset[] evtCommon;
		public TextAsset[] evtHero;
        public TextAsset[] evtMonster;

		private string reloaded_name = string.Empty;

		public static List<string> cantFound = new List<string>();
		
		protected void OnDestroy()
		{
			if(single == this)
			{
				single = null;
			}
		}

		/// <summary>
		/// Hands back the last reloaded name and clears it, so each reload is reported to one
		/// caller only. An empty result means no reload is pending.
		/// </summary>
		public string FlushReloaded()
		{
			if(reloaded_name == string.Empty)
			{
				return string.Empty;
			}

			string reloaded = reloaded_name;
			reloaded_name = string.Empty;
			return reloaded;
		}

        public string GetAniEventsString( string name)
        {
            TextAsset ta;
            if (!this.dicTA.TryGetValue(name.ToLower(), out ta))
            {
                GameDebug.LogError("can not found Event '" + name + "'");
            }
            else
            {
                return ta.text;
            }
            return string.Empty;
        }

		/// <summary>
		/// Misses in both tables log an error and return null.
		/// </summary>
		public AniEvent GetAniEvents(string name)
		{
			name = name.ToLower();
			AniEvent ret;
			if(this.dicEvents.TryGetValue(name, out ret))
			{
				return ret;
			}

			TextAsset ta;
			if(!this.dicTA.TryGetValue(name, out ta))
			{
				GameDebug.LogError("can not found Event '" + name + "'");
				return ret;
			}
            ret = new AniEvent(ta.text);

            this.dicEvents.Add(name, ret);

			return ret;
		}

		public bool isExist(string name)
		{
			return this.dicEvents.ContainsKey(name.ToLower()) || this.dicTA.ContainsKey(name.ToLower());
		}

		/// <summary>
		/// The name is used as given, not lowercased. It only matches keys that are already
		/// lowercase.
		/// </summary>
		public void Reload(string name)
		{
			TextAsset ta;
			if(!this.dicTA.TryGetValue(name, out ta))
			{
				return;
			}

			this.dicEvents.Remove(name);
			this.dicEvents.Add(name, new AniEvent(ta.text));
			reloaded_name = name;

			GameDebug.Log("Succeeded reload event '" + name + "'");
		}

		private void Awake()
		{
			if(created)
			{
				GameObject.Destroy(this.gameObject);
			}
			else
			{
				created = true;
				single = this;
				DontDestroyOnLoad(this.gameObject);

				// event file load
				for (Int32 i = 0; i < this.evtCommon.Length; ++i)
				{
					TextAsset item = this.evtCommon[i];
                    // Keys are lowercased asset names, so the same name in any two arrays makes
                    // Add throw. The inspector asset is passed as the default to
                    // LoadAssetByNameUseDefault.
                    this.dicTA.Add(item.name.ToLower(), XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<TextAsset>("Assets/Unit/Event/" + item.name, ".xml", item));
				}

                for ( Int32 i = 0; i < this.evtHero.Length; ++i )
				{
					TextAsset item = this.evtHero[i];
                    this.dicTA.Add(item.name.ToLower(), XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<TextAsset>("Assets/Unit/Event/" + item.name, ".xml", item));
				}

                for ( Int32 i = 0; i < this.evtMonster.Length; ++i )
                {
                    TextAsset item = this.evtMonster[i];
                    this.dicTA.Add(item.name.ToLower(), XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<TextAsset>("Assets/Unit/EventMonster/" + item.name, ".xml", item));
                }
			}
		}
	}
}

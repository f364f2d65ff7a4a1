/*
 * Plays background music through the AudioSource on its own GameObject, which is kept alive across
 * scenes as the single instance. A clip is found by lowercase name in one of three ways.
 * CommonContainer bundle loading is used when IsNewLoad is set. A name-to-bundle table built from
 * musicBundle is used when useBundle is set. Otherwise the inspector musics array is used. Play
 * records now and prev, but the source only starts when the Music option equals 1. Init takes the
 * volume from config and restarts any track already named in now, and _FadeMute dips the volume
 * down and back up in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ContainerSys
{
    public class MusicContainer : CommonContainer
    {
		static public MusicContainer single = null;
        /// <summary>
        /// Shared by every fade step. Init overwrites it from a config percentage, so 40 becomes
        /// 0.4.
        /// </summary>
        public static float DEFAULT_MUSIC_VOLUME = 0.4f;
        static private bool created = false;
        [HideInInspector]
        public bool isFading = false;
        /// <summary>
        /// now holds the lowercased current track name. prev holds the one before it, which
        /// PlayReturn goes back to.
        /// </summary>
        public string now = string.Empty, prev = string.Empty;
        public string[] musicBundle;
        public AudioClip[] musics;
        [HideInInspector]
        public bool stopFading;
        public bool useBundle;
        private Dictionary<string, AudioClip> dicMusic = new Dictionary<string, AudioClip>();
        private Dictionary<string, KeyValuePair<string, string>> dicMusicBundle = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// Clears stopFading before starting. Setting stopFading later ends the loop, and the
        /// volume is put back to the default.
        /// </summary>
        public void FadeMute(float timeMute, bool stopMusic = false)
        {
            this.stopFading = false;
            base.StartCoroutine(this._FadeMute(timeMute, stopMusic));
        }

        /// <summary>
        /// 获取指定AudioClip通过名字nameMusic(不含后缀)
        /// </summary>
        /// <param name="nameMusic"></param>
        /// <returns></returns>
        public AudioClip Get(string nameMusic)
        {
			if(CommonContainer.IsNewLoad)
			{
				return this.GetBaseObjByBundle(nameMusic, ".mp3", "Music/", false, false) as AudioClip;
			}
			else if(this.useBundle)
			{
                KeyValuePair<string, string> kvp;
                AssetBundle bundle;

				// kvp.Key is the bundle name and kvp.Value is the asset name in its original case.
				// Both lookups must succeed, or null is returned.
				if(this.dicMusicBundle.TryGetValue(nameMusic.ToLower(), out kvp) && BundleHelper.m_dicBundle.TryGetValue(kvp.Key, out bundle))
				{
					return bundle.LoadAsset(kvp.Value, typeof(AudioClip)) as AudioClip;
				}

				return null;
			}
			else
			{
                AudioClip music;
                // Uses the name as given. Keys are lowercase, which Play ensures by lowercasing
                // first.
                this.dicMusic.TryGetValue(nameMusic, out music);
				return music;
			}
        }

        public float GetPos()
        {
            return base.GetComponent<AudioSource>().time;
        }

        public void Play(string nameMusic)
        {
            this.Play(nameMusic, true);
        }

        public void Play(string nameMusic, bool loop)
        {
            if (string.IsNullOrEmpty(nameMusic))
            {
                GameDebug.LogError("namemusic  is null or empty");
                return;
            }
            nameMusic = nameMusic.ToLower();
            // The same track is not restarted while it is playing. If it has stopped, it is set up
            // again with the new loop flag.
            if (((this.now == nameMusic) && base.GetComponent<AudioSource>().isPlaying))
            {
                return;
            }
            this.prev = this.now;
            this.now = nameMusic;
            base.GetComponent<AudioSource>().loop = loop;

            this._play(nameMusic);
        }

        public void PlayReturn()
        {
            this.Play(this.prev);
        }

        public void Recover()
        {
            // Replays whatever clip is already on the source. When now is empty it only restores
            // the name from prev and does not load a clip.
            if (Info.optionInfo.Get(JOptionInfo.EOptionType.Music) == 1)
            {
                if (this.now == string.Empty)
                {
                    this.now = this.prev;
                }
                base.GetComponent<AudioSource>().Play();
            }
        }

        public void Pause()
        {
            AudioSource source = base.GetComponent<AudioSource>();
            if (source != null && source.isPlaying)
            {
                source.Pause();
            }
        }

        public void Resume()
        {
            AudioSource source = base.GetComponent<AudioSource>();
            if (source != null)
            {
                source.UnPause();
            }
        }

		/// <summary>
		/// Clearing now lets a later Play of the same name start again, and keeps Init from
		/// replaying it.
		/// </summary>
		public void Stop()
		{
			this.now = string.Empty;
			base.GetComponent<AudioSource>().Stop();
		}

        private void _audio_source_play()
        {
            if (Info.optionInfo.Get(JOptionInfo.EOptionType.Music) == 1)
            {
                base.GetComponent<AudioSource>().Play();
            }
        }

        /// <summary>
        /// With timeMute = 3, from 0 to 0.5 s the volume falls from the default to 0, giving (1 -
        /// 0.5) * 0.4 = 0.2 at 0.25 s. From 0.5 to 2.5 s it is held at 0, and music is stopped once
        /// if asked. From 2.5 to 3 s it rises again, giving (2.75 - 3 + 0.5) * 2 * 0.4 = 0.2 at
        /// 2.75 s. If timeMute is 1 or less, the middle phase never happens and stopMusic has no
        /// effect.
        /// </summary>
        private IEnumerator _FadeMute(float timeMute, bool stopMusic)
        {
            this.isFading = true;
            float timeToStart = Time.unscaledTime;
            float elapsed = Time.unscaledTime - timeToStart;
            while ((elapsed < timeMute) && !this.stopFading)
            {
                elapsed = Time.unscaledTime - timeToStart;
                if (elapsed <= 0.5f)
                {
                    base.GetComponent<AudioSource>().volume = (1f - (elapsed * 2f)) * MusicContainer.DEFAULT_MUSIC_VOLUME;
                }
                else if (elapsed > (timeMute - 0.5f))
                {
                    this.isFading = false;
                    base.GetComponent<AudioSource>().volume = ((elapsed - timeMute) + 0.5f) * 2f * MusicContainer.DEFAULT_MUSIC_VOLUME;
                }
                else if (base.GetComponent<AudioSource>().volume != 0f)
                {
                    if (stopMusic && base.GetComponent<AudioSource>().isPlaying)
                    {
						this.now = string.Empty;
                        base.GetComponent<AudioSource>().Stop();
                    }
                    base.GetComponent<AudioSource>().volume = 0f;
                }
                yield return null;
            }
            base.GetComponent<AudioSource>().volume = MusicContainer.DEFAULT_MUSIC_VOLUME;
            this.isFading = false;
        }

        private void _play(string music)
        {
			AudioClip mi = this.Get(music);
			
			if (mi)
			{
				base.GetComponent<AudioSource>().clip = mi;
				this._audio_source_play();
			}
			else
			{
				GameDebug.LogError("Can not found music '" + music + "'");
			}
        }

        private void OnDestroy()
        {
            if (MusicContainer.single == this)
            {
                MusicContainer.single = null;
            }
        }

        private void Awake()
        {
            if (created)
            {
                GameObject.Destroy(base.gameObject);
            }
            else
            {
                created = true;
                MusicContainer.single = this;
				DontDestroyOnLoad(this.gameObject);                

                if(useBundle)
                {
                    char[] sep = new char[]{':'};
		            
                    foreach(string item in musicBundle)
                    {
                        // Each entry is "name:bundle". The lowercased name is the key, and the
                        // pair stores the bundle name and the original name. An entry without ':'
                        // throws on index 1, and a duplicate name throws in Add.
                        string[] name_bundlePath = item.Split(sep);
                        this.dicMusicBundle.Add(name_bundlePath[0].ToLower(), new KeyValuePair<string, string>(name_bundlePath[1], name_bundlePath[0]));
                    }
                }
                else
                {
                    foreach(AudioClip item in musics)
                    {
                        this.dicMusic.Add(item.name.ToLower(), item);
                    } 
                }
            }
        }
        public void Init()
        {
            // Only the first config row is read. Its MainUiBgmVolume is treated as a percentage.
            ArrayList scList = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
            DEFAULT_MUSIC_VOLUME = (scList[0] as FastBuf.static_var_config).MainUiBgmVolume * 0.01f;// 主界面背景BGM音量
			

			AudioSource StaticMusic = base.GetComponent<AudioSource>();
			StaticMusic.volume = DEFAULT_MUSIC_VOLUME;
			StaticMusic.loop = true;

			// A track requested before Init, which only set now, starts playing here.
			if(!string.IsNullOrEmpty(this.now))
			{
				this._play(this.now);
			}
        }

        void Start()
        {
        }
    }
}

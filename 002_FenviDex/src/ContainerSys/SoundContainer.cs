/*
 * A persistent, single-instance component that fetches audio clips through the base container's
 * bundle lookup and plays them either as one-shot sounds or through one reusable AudioSource. Play
 * is gated by the sound option and by music fading, and CheckSamePlaying drops a repeat of the
 * same name within 0.05 seconds of unscaled time. Each clip started through either play path is
 * recorded with its unscaled end time, and Update sweeps that record once a second to unload the
 * bundle resources of finished clips. Awake must run first: it keeps only one instance and fills
 * either the bundle name table or the name-to-clip table, depending on useBundle.
 */
using UnityEngine;
using ContainerSys;
using System.Collections;
using System.Collections.Generic;

namespace ContainerSys
{
    public class SoundContainer : CommonContainer
    {
        /// <summary>
        /// Set by the first instance to wake; any later instance destroys its own GameObject in
        /// Awake, so single always points at the first one.
        /// </summary>
        static bool created = false;
        public static SoundContainer single;
        public bool useBundle = false;
        public AudioClip[] audioBattle;
        public AudioClip[] audioUI;
        public AudioClip[] audioVoice;
        public AudioClip[] audioVoiceMonster;
        /// <summary>
        /// Each entry is split on ':' in Awake; an entry "a:b" becomes key "a" lowercased with
        /// value (b, a).
        /// </summary>
        public string[] sndBundle;
        public string[] sndCaching;

        Dictionary<string, AudioClip> dicAudio = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Lowercased sound name mapped to the unscaled time it last started, used only by
        /// CheckSamePlaying.
        /// </summary>
        Dictionary<string, float> dicPlayingStart = new Dictionary<string, float>();
        /// <summary>
        /// One entry per play call, so the same clip name can appear several times;
        /// CheckInvalidSound removes entries once their end time has passed.
        /// </summary>
        List<KeyValuePair<string, float>> listPlayingEnd = new List<KeyValuePair<string, float>>();
        /// <summary>
        /// Scales every one-shot play: Play(name) uses 1.0 * 0.37 = 0.37, and Play(name, 0.5f) uses
        /// 0.185.
        /// </summary>
        static float DEFAULT_SOUND_VOLUME = 0.37f;
        static float GAP_SAME_PLAYING = 0.05f;
        AudioSource curAudioSource = null;

        Dictionary<string, KeyValuePair<string, string>> dicSndBundle = new Dictionary<string, KeyValuePair<string, string>>();    // key : snd name, value : (atlas name, path)

        /// <summary>
        /// True only when the base lookup finds nameSnd with the ".mp3" extension under path.
        /// </summary>
        public bool Exist(string nameSnd, string path = "Sound/")
        {
            if (IsExistBaseObjByBundle(nameSnd, ".mp3", path))
                return true;
            return false;
        }
        public AudioClip Get(string nameSnd, string path = "Sound/")
        {
            return (AudioClip)GetBaseObjByBundle(nameSnd, ".mp3", path, true);
        }

        public void Play(string nameSnd)
        {
            Play(nameSnd, 1.0f, false);
        }

        /// <summary>
        /// Returns silently while music is fading, unless in_mute is true, and whenever the sound
        /// option is not exactly 1; a missing clip is logged and nothing is queued.
        /// </summary>
        public void Play(string nameSnd, float volume, bool in_mute = false)
        {
            if (MusicContainer.single && MusicContainer.single.isFading && !in_mute)
                return;
            if (Info.optionInfo.Get(JOptionInfo.EOptionType.Sound) != 1)
                return;
            AudioClip audioClip = Get(nameSnd);
            if (null == audioClip)
            {
                Debug.LogError("Can not find sound file : " + nameSnd);
                return;
            }
            // The end time is recorded before the duplicate check, so a suppressed repeat still
            // queues an unload: a 2.5 s clip started at unscaled time 10 gets end time 12.5 and is
            // unloaded at the first one-second sweep after that.
            listPlayingEnd.Add(new KeyValuePair<string, float>(audioClip.name, Time.unscaledTime + audioClip.length));
            if (audioClip != null)
            {
                // The scale is forced to 1 only around the play call and always restored to
                // exactly 0 afterwards.
                if (Time.timeScale == 0.0f) // In battle time stop for camera rotation or crash effect
                {
                    Time.timeScale = 1.0f;
                    if (!CheckSamePlaying(nameSnd))
                        AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, volume * DEFAULT_SOUND_VOLUME);
                    Time.timeScale = 0.0f;
                }
                else
                {
                    if (!CheckSamePlaying(nameSnd))
                        AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, volume * DEFAULT_SOUND_VOLUME);
                }
                return;
            }
        }

        /// <summary>
        /// Uses one shared AudioSource, so starting a new sound stops the previous one. The volume
        /// is applied as given, without DEFAULT_SOUND_VOLUME, and there is no fading or duplicate
        /// check here. If the clip is not found, the previous sound stays stopped and nothing new
        /// plays.
        /// </summary>
        public void PlaySourceWithStopLastSound(string nameSnd, float volume, string path = "Sound/")
        {
            if (Info.optionInfo.Get(JOptionInfo.EOptionType.Sound) != 1)
                return;


            if (curAudioSource == null)
            {
                // Created lazily on the first call and named after that first sound. This object
                // is not marked DontDestroyOnLoad here; if it is destroyed, Unity's null
                // comparison reports it as null and the next call creates a new one.
                GameObject go = new GameObject(nameSnd);
                curAudioSource = go.AddComponent<AudioSource>();
            }
            if(curAudioSource.isPlaying)
            {
                curAudioSource.Stop();
            }

            AudioClip clip = Get(nameSnd, path);

            if(clip == null)
            {
                return;
            }
            listPlayingEnd.Add(new KeyValuePair<string, float>(clip.name, Time.unscaledTime + clip.length));
            curAudioSource.clip = clip;
            curAudioSource.Play();
            // Loop and volume are set after Play() and still apply to the clip that has just
            // started.
            curAudioSource.loop = false;
            curAudioSource.volume = volume;
        }

        /// <summary>
        /// Stops only the shared source from PlaySourceWithStopLastSound; one-shot sounds from Play
        /// keep playing.
        /// </summary>
        public void StopSoundEff()
        {
            if(curAudioSource != null)
            {
                if(curAudioSource.isPlaying)
                    curAudioSource.Stop();
            }
        }


        public void PlayDelayed(string nameSnd, float delay)
        {
            StartCoroutine(_PlayDelayed(nameSnd, delay));
        }

        /// <summary>
        /// Time.timeSinceLevelLoad is scaled time and restarts at zero on a level load, so the wait
        /// stalls while timeScale is 0 and lengthens across a scene change. The sound then plays at
        /// full volume through Play.
        /// </summary>
        IEnumerator _PlayDelayed(string nameSnd, float delay)
        {
            float start = Time.timeSinceLevelLoad;
            while (Time.timeSinceLevelLoad < start + delay) yield return null;
            Play(nameSnd);
        }

        void Awake()
        {
            if (created)
            {
                Object.Destroy(this.gameObject);
                return;
            }
            created = true;
            single = this;
            Object.DontDestroyOnLoad(this.gameObject);

            if(useBundle)
            {
                // With useBundle set, only the bundle name table is filled and dicAudio stays
                // empty; otherwise only dicAudio is filled.
                char[] sepators = { ':' };
                for (int i = 0; i < sndBundle.Length; i++)
                {
                    string[] split = sndBundle[i].Split(sepators);
                    // An entry without ':' throws IndexOutOfRangeException, and a name repeated in
                    // any letter case throws on Add.
                    dicSndBundle.Add(split[0].ToLower(), new KeyValuePair<string, string>(split[1], split[0]));
                }
            }
            else
            {
                // Names are lowercased before Add, so two clips whose names differ only in case,
                // in any of the four arrays, throw ArgumentException.
                foreach (AudioClip clip in audioBattle) dicAudio.Add(clip.name.ToLower(), clip);
                foreach (AudioClip clip in audioVoice) dicAudio.Add(clip.name.ToLower(), clip);
                foreach (AudioClip clip in audioVoiceMonster) dicAudio.Add(clip.name.ToLower(), clip);
                foreach (AudioClip clip in audioUI) dicAudio.Add(clip.name.ToLower(), clip);
            }
        }
        /// <summary>
        /// Purges every start older than 0.05 s, then reports whether nameSnd is still recorded and
        /// records it if not. A repeat does not refresh the time: "hit" at 1.00 plays, at 1.03 it
        /// is suppressed, and at 1.06 the 1.00 entry has expired, so it plays and records 1.06.
        /// </summary>
        bool CheckSamePlaying(string nameSnd)
        {
            // Keys are collected first and removed afterwards, because a Dictionary cannot be
            // changed while it is being enumerated.
            List<string> listDelete = new List<string>();
            foreach (KeyValuePair<string, float> pair in dicPlayingStart)
            {
                if (pair.Value + GAP_SAME_PLAYING < Time.unscaledTime)
                    listDelete.Add(pair.Key);
            }
            foreach (string key in listDelete)
            {
                dicPlayingStart.Remove(key);
            }

            bool isSamePlaying = dicPlayingStart.ContainsKey(nameSnd.ToLower());
            if (!isSamePlaying)
                dicPlayingStart.Add(nameSnd.ToLower(), Time.unscaledTime);
            return isSamePlaying;
        }
        protected void Update()
        {
            // Unscaled delta keeps the sweep running while timeScale is 0.
            invalidCheckCount += Time.unscaledDeltaTime;
            if (invalidCheckCount >= 1f)
            {
                invalidCheckCount = 0f;
                CheckInvalidSound();
            }
        }
        /// <summary>
        /// Removes expired entries in place. After RemoveAt, decrementing both n and cnt keeps the
        /// loop on the element that shifted into the freed slot. Unloading is keyed by the clip's
        /// own name, not the lowercased name passed to Play.
        /// </summary>
        protected void CheckInvalidSound()
        {
            int cnt = listPlayingEnd.Count;
            float curTime = Time.unscaledTime;
            for (int n = 0; n < cnt; n++)
            {
                if (curTime > listPlayingEnd[n].Value)
                {
                    Bundle.single.UnloadAssetBundleRes(listPlayingEnd[n].Key);
                    listPlayingEnd.RemoveAt(n);
                    cnt--; n--;
                }
            }
        }
        /// <summary>
        /// Seconds of unscaled time since the last sweep; it is reset to 0 rather than reduced by
        /// one second.
        /// </summary>
        float invalidCheckCount = 0f;
    } // class SoundContainer
} // namespace ContainerSys

/*
 * Keeps one animation container alive across scene loads and fetches animation clips from asset
 * bundles by name through the base container's bundle loader.
 */
using UnityEngine;
using System.Collections.Generic;
using UtilSys;


//Ani容器
namespace ContainerSys
{
    public class AniContainer : CommonContainer
    {
        static public AniContainer single = null;

        public AnimationClip[] aniHero;
        public AnimationClip[] aniMonster;

        public string[] aniBundle;
        public bool useBundle = false;

        Dictionary<string, AnimationClip> dicAni = new Dictionary<string, AnimationClip>();
        Dictionary<string, KeyValuePair<string, string>> dicAniBundle = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// Loads "ani@" + str under the animations/ path and returns the clip of its Animation
        /// component; for example, "run" becomes ani@run at animations/ani@run. The loaded object
        /// must be a GameObject carrying that component.
        /// </summary>
        public AnimationClip GetAnimation(string str)
        {
            GameObject anim = (GameObject)GetBaseObjByBundle("ani@" + str, ".fbx", @"animations/");
            if (anim == null)
                return null;
            return anim.GetComponent<Animation>().clip;
        }

        public bool isExist(string str)
        {
            return IsExistBaseObjByBundle("ani@" + str, ".fbx", @"animations/");
        }

        static bool created = false;


        /// <summary>
        /// The static flag lets the first container win: later copies destroy their own GameObject
        /// before single is touched.
        /// </summary>
        void Awake()
        {
            if (created == true)
            {
                Destroy(gameObject);
                return;
            }

            // Sets a cache size of 40 in place of the base class's 20.
            cacheSize = 40;
            created = true;

            single = this;
            Object.DontDestroyOnLoad(gameObject);
        }
    }
}

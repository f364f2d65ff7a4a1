/*
 * Resolves sprites from prefabs under "SpritePrefab/" and assigns them to UI Images, as a
 * CommonContainer singleton that survives scene loads. SetSprite skips loading when the image
 * already shows the requested name. Otherwise it takes the SpriteRenderer sprite from the prefab
 * and hands it to SpriteBundleMonitor, keyed by the prefab's name.
 */
using UnityEngine;
using ContainerSys;
using System;
using Object = UnityEngine.Object;

namespace ContainerSys
{
    public class TexContainer : CommonContainer
    {
        /// <summary>
        /// Awake tests this flag rather than single. Once it is set, every later instance is
        /// destroyed.
        /// </summary>
        private static bool created = false;
        public static TexContainer single = null;
        private Sprite GetSprite(string str, out string keyName)
        {
            GameObject spritePrefab = GetBaseObjByBundle(str, ".prefab", "SpritePrefab/", true, true) as GameObject;
            if (spritePrefab != null)
            {
                // The prefab must carry a SpriteRenderer; its sprite is the one applied.
                var sprite = spritePrefab.GetComponent<SpriteRenderer>().sprite;
                keyName = spritePrefab.name;
                return sprite;
            }
            keyName = null;
            return null; ;
        }

        public bool SetSprite(string str, UnityEngine.UI.Image img)
        {
            if(img == null || img.gameObject == null)
            {
                return false;
            }

            // Returns true without loading anything when the image is already tracked under the
            // same name.
            if(SpriteBundleMonitor.TryGetSpriteName(img) == str)
            {
                return true;
            }

            string keyName;
            var sprite = GetSprite(str, out keyName);
            if(sprite == null)
            {
                return false;
            }

            SpriteBundleMonitor.InstantiateMonitor(sprite, img, str, keyName);
            return true;
        }

        public bool IsSpriteExist(string str)
        {
            return IsExistBaseObjByBundle(str, ".prefab", "SpritePrefab/");
        }

        void Awake()
        {
            if (created == true)
            {
                Object.Destroy(this.gameObject);
            }
            else
            {
                created = true;
                single = this;
                DontDestroyOnLoad(this.gameObject);
                Init();
            }
        }
    }
}

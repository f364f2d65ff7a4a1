/*
 * Tags cloned objects with the name of their source asset so that Bundle can track each live
 * instance. Instantiate and SetResObj both register the name and object pair with Bundle.single,
 * and OnDestroy sends the same key and object back to Bundle for unloading.
 */
using UnityEngine;

namespace ContainerSys
{
    public class ContainerMonitor : MonoBehaviour
    {
        public string ContainerKey = string.Empty;

        /// <summary>
        /// A null source returns null before Bundle is touched. Only GameObject clones get a
        /// monitor. A clone of any other type is still passed to AddLinkAssetBundleRes, but as null
        /// because of the `as` cast.
        /// </summary>
        public static T Instantiate<T>(T src) where T:Object
        {
            if(null == src)
            {
                return null;
            }
            
            T rtn = (T)Object.Instantiate(src);      

            if(rtn is GameObject)
            {
                var monitor = (rtn as GameObject).AddComponent<ContainerMonitor>();
                monitor.ContainerKey = src.name;
            }

            Bundle.single.AddLinkAssetBundleRes(src.name, rtn as GameObject);
            
            return rtn;
        }
        /// <summary>
        /// 这个函数是专门匹对资源的
        /// </summary>
        public void SetResObj(Object src, GameObject dst)
        {
            this.ContainerKey = src.name;
            Bundle.single.AddLinkAssetBundleRes(src.name, dst);
        }
        protected void OnDestroy()
        {
            if (null != Bundle.single)
            {
                Bundle.single.UnloadAssetBundleRes(this.ContainerKey, this.gameObject);
            }
            
        }
    }
}

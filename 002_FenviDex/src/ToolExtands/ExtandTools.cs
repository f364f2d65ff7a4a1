/*
 * Extension helpers that convert between Unity vectors, CoreMath GVector3 and Proto vectors, plus
 * searches through a transform tree. Conversions copy components one to one, except that a
 * Proto.PVector2 is placed on the ground plane, with its y going to z and a height of 0. FindChild
 * and FindComponent both walk the hierarchy depth first, starting with the given transform itself.
 */
using UnityEngine;
using System.Collections.Generic;
using JDRModel;
using CoreMath;

namespace ToolExtands
{
    public static class ExtandTools
    {
        //将UnityEngine的Vector3转换为CoreMath版Vector3
        public static GVector3 ToGVer3(this UnityEngine.Vector3 v3)
        {
            GVector3 gv = new GVector3(v3.x, v3.y, v3.z);
            return gv;
        }

        // 求转换
        static GVector3 ToGVer3(this Proto.PVector2 v2)
        {
            return new GVector3(v2.x, 0f, v2.y);
        }

        public static UnityEngine.Vector3 ToVer3(this Proto.PVector2 v2)
        {
            return new UnityEngine.Vector3(v2.x, 0f, v2.y);
        }

        public static UnityEngine.Vector3 ToVer3(this CoreMath.GVector3 v3)
        {
            return new UnityEngine.Vector3(v3.x, v3.y, v3.z);
        }

        public static GVector3 ToGVer3(this Proto.PVector3 v3)
        {
            return new GVector3(v3.x, v3.y, v3.z);
        }

        public static UnityEngine.Vector3 ToVer3(this Proto.PVector3 v3)
        {
            return new UnityEngine.Vector3(v3.x, v3.y, v3.z);
        }


        public static Proto.PVector2 ToPVer2(this UnityEngine.Vector2 v2)
        {
            return new Proto.PVector2() { x = v2.x, y = v2.y };
        }
        public static Proto.PVector3 ToPVer3(this UnityEngine.Vector3 v3)
        {
            return new Proto.PVector3() { x = v3.x, y = v3.y, z = v3.z };
        }


        /// <summary>
        /// Returns the T on the first transform named name in a depth-first walk. If that transform
        /// has no T, the result is null and the search goes no further.
        /// </summary>
        public static T FindChild<T>(this Transform trans, string name) where T : Component
        {
            bool found = false;
            T result = FindInChilds<T>(trans, name, out found);

            return result;
        }

        private static T FindInChilds<T>(Transform trans, string name, out bool found) where T : Component
        {
            // The root is checked before its children, so a root named name returns its own
            // component.
            if (trans.name == name)
            {
                found = true;
                return trans.GetComponent<T>();
            }

            for (int i = 0; i < trans.childCount; ++i)
            {
                T result = FindInChilds<T>(trans.GetChild(i), name, out found);
                // found stops the walk as soon as any descendant matches, even if its component
                // was null.
                if (found) return result;
            }

            found = false;

            return null;
        }

        /// <summary>
        /// Collects every T on the transform and all its descendants, each parent before its
        /// children; an empty list means none was found.
        /// </summary>
        public static List<T> FindComponent<T>(this Transform trans) where T:Component
        {
            var result = new List<T>();

            FindComponents<T>(trans, ref result);

            return result;
        }

        private static void FindComponents<T>(Transform trans, ref List<T> list) where T : Component
        {
            T value = trans.GetComponent<T>();
            if (null != value)
            {
                list.Add(value);
            }

            for (int i = 0; i < trans.childCount; ++i)
            { 
                FindComponents<T>(trans.GetChild(i), ref list);
            }
        }

        public static bool ActiveSelfObject(this Component comp, bool actived)
        {
            comp.gameObject.SetActive(actived);
            // Returns the value passed in, not the object's resulting active state.
            return actived;
        }
    }
}

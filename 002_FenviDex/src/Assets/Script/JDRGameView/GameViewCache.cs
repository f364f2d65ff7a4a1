/*
 * Pools the HP bars and speech bubbles so they can be reused instead of made again. Each create
 * call scans its list for a parked object, one whose local x is at least 9000. It instantiates a
 * new prefab copy only when none is found, and HP bars must also match the side stored for them in
 * dicHPCamp. The returned object is renamed and reparented to the caller's transform. Purge
 * empties the lists and the side map without destroying the objects.
 */
using UnityEngine;
using System.Collections.Generic;
using ContainerSys;
using FastBuf;

namespace Assets.Script.JDRGameView
{
    public class GameViewCache : XSingleton<GameViewCache>
    {
        List<UnitHp>        listHPGauage = new List<UnitHp>();
        List<GameObject> listPopTalk = new List<GameObject>();
        Dictionary<UnitHp, bool> dicHPCamp = new Dictionary<UnitHp, bool>();

        public void Purge()
        {
            listHPGauage.Clear();
            listPopTalk.Clear();
            dicHPCamp.Clear();
        }

        public UnitHp CreateUnitHP(Transform parent, string name, bool camp)
        {
            if (null == parent)
                return null;

            UnitHp bar = null;
            foreach (var item in listHPGauage)
            {
                // A bar counts as free only when it has been moved out to x 9000 or beyond and was
                // made for the same side; there is no break, so the last such bar in the list
                // wins.
                if (item.transform.localPosition.x < 9000f || dicHPCamp[item] != camp)
                    continue;

                bar = item;
            }

            if (null == bar)
            {
                var objCache = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("UnitHp"));
                UtilSys.JUtil.InitTransform(objCache.transform);
                bar = objCache.GetComponent<UnitHp>();
                listHPGauage.Add(bar);
                dicHPCamp[bar] = camp;

                // The friend style is applied only to newly made bars, so a free bar is
                // reused only for a unit of the same side.
                if (camp)
                {
                    bar.SetFriendBar();
                }
            }

            bar.name  = "UnitHp_" + name;
            bar.transform.SetParent(parent);
            return bar;
        }

        public GameObject CreatePoptalk(Transform parent, string name)
        {
            if (null == parent)
                return null;

            GameObject talk = null;
            foreach (var item in listPopTalk)
            {
                // Same parking test as for the HP bars, with no side check.
                if (item.transform.localPosition.x < 9000f)
                    continue;

                talk = item;
            }

            if (null == talk)
            {
                talk = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopTalk"));

                UtilSys.JUtil.InitTransform(talk.transform);
                listPopTalk.Add(talk);
            }

            talk.name = "PopTalk_" + name;
            talk.transform.SetParent(parent);

            return talk;
        }
    }
}

/*
 * Runs one spawned effect instance: it builds the child hierarchy, drives one Animator per
 * template track and removes itself through EffManager when done. Init sets the uid, unit and
 * Starter, and LinkChild then registers each child. A parent must be linked before its children.
 * SetDelay may follow, then Attach with the template's tracks; Start fixes the time origin and
 * Update advances every Animator and checks the end time. dicChild maps child names to EffChild
 * and is how tracks, Arrive goals and nested children find each other.
 */
using System.Collections.Generic;
using UnityEngine;
using EffectSys;
using System;

namespace EffectSys
{
    public class Effect : MonoBehaviour
    {
        [HideInInspector]
        public UnitBase.AniCat aniCreated;
        [HideInInspector]
        public AniCat UaniCreated = AniCat.None;
        [HideInInspector]
        public byte consume_uid;
        [HideInInspector]
        public Transform custom_cam;
        /// <summary>
        /// Child name to component, filled by LinkChild; the first child registered under a name
        /// wins.
        /// </summary>
        public Dictionary<string, EffChild> dicChild = new Dictionary<string, EffChild>();
        public string eff_name = "unknown";
        [HideInInspector]
        public List<Transform> exeptTarget = new List<Transform>();

        [HideInInspector]
        public string filter;
        [HideInInspector]
        public bool is_loop;
        /// <summary>
        /// One Animator per attached track whose target child exists.
        /// </summary>
        private List<Animator> listAnimator = new List<Animator>();
        /// <summary>
        /// Tracks made to loop in this instance only; Update raises their shared loop flag around
        /// each call.
        /// </summary>
        private List<EffAni> listLoopAni = new List<EffAni>();

        // remove child 해야하는 것들만 모음
        public List<EffChild> listDelayedRemove = new List<EffChild>();
        /// <summary>
        /// Objects parented outside the effect hierarchy, destroyed in OnDestroy.
        /// </summary>
        public List<GameObject> listOutterObj = new List<GameObject>();
        public List<EffChild> listSpecialChild = new List<EffChild>();

        // 스킬 애님을 이펙트로 돌릴 때 스킬 보정가열 ID
        [HideInInspector]
        public int skillIndex = -1;

        [NonSerialized]
        public bool afterCharge = false;
        [HideInInspector]
        public SkinnedMeshRenderer smr;
        [HideInInspector]
        public EffTemplate template;
        /// <summary>
        /// Effect time after which Update removes the effect: the latest end among endable tracks.
        /// </summary>
        private float timeToRemove;
        /// <summary>
        /// The delay from SetDelay, plus the clock value once Start runs.
        /// </summary>
        private float timeToStart;
        [HideInInspector]
        public int uid = -1;
        [HideInInspector]
        public Transform transStarter;
        [HideInInspector]
        public Transform transTarget;
        [HideInInspector]
        public Transform transUnit;
        [HideInInspector]
        public UnitBase unit;
        [HideInInspector]
        public JDRUnitView unitView;

        // Public Methods

        public void Attach(ref List<EffAni> listAni)
        {
            // First pass: a non-endable, non-Active track is passed to Endable when an Active
            // track with more than one key shares its target; if is_loop is already set, tracks
            // with a known child go into listLoopAni and particle children loop.
            foreach (var ani in listAni)
            {
                if (ani.endable == false)
                {
                    if (ani.type != AniType.Active)
                    {
                        foreach (var ani2 in listAni)
                        {
                            if (ani2.target == ani.target && ani2.type == AniType.Active && ani2.listKey.Count > 1)
                            {
                                ani.Endable();
                            }
                        }
                    }

                }

                if (is_loop)
                {
                    EffChild c;
                    if (!dicChild.TryGetValue(ani.target, out c))
                        continue;
                    listLoopAni.Add(ani);
                    if (c.GetType() == typeof(ChildParticle))
                        ((ChildParticle)c).loop = true;
                }
            }
            // Second pass: a track still not endable makes the whole effect loop, and an endable
            // one pushes timeToRemove to its end; a particle child with first key 0.5, duration 1
            // and life 2 ends at 3.5, other children at their last key time.
            foreach (var ani in listAni)
            {
                EffChild child;
                // Tracks whose child was not linked are skipped, so LinkChild must run before
                // Attach.
                if (!dicChild.TryGetValue(ani.target, out child))
                    continue;

                if (ani.endable == false)
                {
                    is_loop = true;
                    if (child.GetType() == typeof(ChildParticle))
                        ((ChildParticle)child).loop = true;
                }
                else if (ani.listKey.Count > 0)
                {
                    float max = 0f;
                    if (child.GetType() == typeof(ChildParticle))
                    {
                        ChildParticle cp = (ChildParticle)child;
                        max = ani.listKey[0].time + cp.tParticle.duration + cp.tParticle.life;
                    }
                    else
                        max = ani.listKey[ani.listKey.Count - 1].time;

                    if (timeToRemove < max)
                        timeToRemove = max;
                }
                listAnimator.Add(new Animator(child, skillIndex, ani));
            }
        }

        /// <summary>
        /// Gives each delayed-remove child a destroyer due delayed_remove seconds from now,
        /// disables its component and moves it under EffManager so it outlives the effect; removing
        /// it from listOutterObj keeps OnDestroy from destroying it early.
        /// </summary>
        public void DelayedDestroy()
        {
            foreach (var c in listDelayedRemove)
            {
                var des = c.gameObject.AddComponent<EffChildDestroyer>();
                des.destroy_time = Time.timeSinceLevelLoad + c.template.delayed_remove;
                c.enabled = false;

                c.transform.parent = EffManager.single.transform;
                listOutterObj.Remove(c.gameObject);
            }
        }

        /// <summary>
        /// Returns null for an unknown name.
        /// </summary>
        public EffChild GetChild( string child_name )
        {
            EffChild t;
            dicChild.TryGetValue(child_name, out t);
            return t;
        }

        public void Init(int uidTo, Transform trans, Vector3 posTo)
        {
            transUnit = trans;
            // unitView is looked up only on the unit's parent, and only when there is a unit.
            if (transUnit)
            {
                unit = transUnit.GetComponent<UnitBase>();

                if(transUnit.parent != null)
                {
                    unitView = transUnit.parent.GetComponent<JDRUnitView>();
                }
            }
                

            _set_uid(uidTo);

            // Starter must exist under the effect; with a unit and a zero posTo it goes to the
            // unit's position, otherwise to posTo.
            transStarter = transform.FindChild("Starter");
            // 수정 19.01.03 꼬리0 때문에 X값 0으로 넘어갈때가있어서 수정.
            transStarter.localPosition = transUnit && posTo == Vector3.zero ? transUnit.position : posTo;
        }

        /// <summary>
        /// Parents a new child according to its template parent string, then registers it by name.
        /// </summary>
        public void LinkChild(string parent, Transform trans)
        {
            EffChild c = trans.GetComponent<EffChild>();
            if (string.IsNullOrEmpty(parent))
            {
                if (transStarter == null)
                {
                    GameDebug.LogError("can not found effect starter");
                    return;
                }
                trans.parent = transStarter;
            }
            else if (parent == "UnitRef")
            {
                // UnitRef copies the unit's world position, rotation and scale into the child's
                // local values under the effect root; UnitRefPos copies only the position.
                trans.parent = transform;
                trans.localPosition = transUnit.position;
                trans.localRotation = transUnit.rotation;
                trans.localScale = transUnit.lossyScale;
            }
            else if (parent == "UnitRefPos")
            {
                trans.parent = transform;
                trans.localPosition = transUnit.position;
            }
            else if (parent.IndexOf("Link_") == 0 )
            {
	            // The text after "Link_" names what to follow: Unit, Cam, UI, or else a bone
	            // searched under the unit's core child.
	            string targetBone = parent.Substring(5);
                Transform t = null;

                if (targetBone == "Unit")
                {
                    t = transUnit;

                    // Unit prefers the unit's effect-child holder, from UnitBase first and then
                    // the view, falling back to transUnit.
                    if (unit != null)
                    {
                        t = unit.objEffChild.transform;
                    }
                    else if (unitView != null)
                    {
                        t = unitView.ObjEffChild.transform;
                    }
                    
                }
                else if (targetBone == "Cam")
                {
                    t = EffManager.single.cam;
                }
                else if (targetBone == "UI")
                {
                    t = transUnit;
                }
                else
                {
                    t = _find_bone(transUnit.FindChild("core"), targetBone);
                }
                
		        // An unresolved link destroys the new child rather than leaving it unparented.
		        if (t == null)
                {
                    GameDebug.LogError("can not found bone '" + targetBone + "'");
			        Destroy(trans.gameObject);
			        return;
		        }

                // A unit with negative local x scale is mirrored, and the child records that in
                // link_effect.
                if( targetBone == "Unit" )
                {
                    // 좌우반전 체크
                    if( transUnit.localScale.x < 0 )
                    {
                        c.link_effect = true;
                    }
                }

                trans.parent = t;
                // Linked children live outside the effect, so they are tracked for destruction
                // with it.
                listOutterObj.Add(trans.gameObject);
            }
            else
            {
	            // Any other parent string names an earlier linked child, whose link_effect the new
	            // child inherits; an unknown name destroys the new child.
	            EffChild po;
	            if (dicChild.TryGetValue(parent, out po) == false)
	            {
		            Destroy(trans.gameObject);
		            return;
	            }
	            c.link_effect = po.link_effect;
                trans.parent = po.transform;
            }

            if (c.template.special)
            {
                listSpecialChild.Add(c);
            }

            // A duplicate name is logged and left out of dicChild, although a special child was
            // already listed above.
            if (dicChild.ContainsKey(trans.name))
            {
                GameDebug.LogError("EffChild same name '" + trans.name + "'");
                return;
            }
            dicChild.Add(trans.name, c);
        }

        /// <summary>
        /// Called before Start, a delay moves the time origin: delay 0.5 with Start at clock 10
        /// gives timeToStart 10.5, so elapsed is -0.3 at clock 10.2 and no key is reached.
        /// </summary>
        public void SetDelay(float delay)
        {
            timeToStart += delay;
        }

        /// <summary>
        /// Depth-first search for an exact name, checking parent itself first and returning the
        /// first match.
        /// </summary>
        private Transform _find_bone(Transform parent, string bone)
        {
            // 헤드 피벗이름과 헤드 본 이름이 다를 수가 있으니 정확하게 비교하자..(관광 머리 피벗때문에.)
            if (parent.name == bone)
            {
                return parent;                
            }
            for (int i = 0; i < parent.childCount; ++i)
            {
	            var t = _find_bone(parent.GetChild(i), bone);
	            if (t == null)
		            continue;

	            return t;
            }
            return null;
        }

        private void _set_uid(int uidTo)
        {
            // Names the object after the uid and parents it under EffManager.
            uid = uidTo;
            gameObject.name = "Eff" + uid.ToString();   // 20.07.30 이펙트 이름 string.format 을 alloc 방식을 제거.
            transform.parent = EffManager.single.gameObject.transform;
        }

        // Unity Methods
        private void OnDestroy()
        {
            // Destroys objects living outside the effect hierarchy, which would otherwise stay
            // behind.
            foreach (var go in listOutterObj)
	            Destroy(go);
            listOutterObj.Clear();

            if (eff_name == "cyletix_fire")
            {
                Debug.Log("<color='#ff8822'>Destroy Cyletix Fire Effect</color>");
            }

        }

       

        private void Start()
        {
            if (template != null)
                eff_name = template.name;
            // Adds the current clock to any stored delay; with ignoreTimeScale the real-time clock
            // is used here and in Update, so the effect ignores time scale.
            timeToStart += template.ignoreTimeScale ? Time.realtimeSinceStartup : Time.timeSinceLevelLoad;
        }

        private void Update()
        {
            float elapsed = (template.ignoreTimeScale ? Time.realtimeSinceStartup : Time.timeSinceLevelLoad) - timeToStart;
            for (int i = 0; i < listAnimator.Count; ++i)
            {
                var ani = listAnimator[i];
                // The template's tracks are shared by all its instances, so a looping instance
                // marks its tracks as looping only while it updates them.
                bool loop = ani.ani.loop;
                ani.ani.loop = loop || listLoopAni.Contains(ani.ani);
                ani.Update(elapsed);
                ani.ani.loop = loop;
            }

            // A looping effect is not removed by time unless the editor page object exists; it
            // ends only through DestroyEffect or another removal.
            if (PageEditor.obj == null && is_loop)
                return;

            if (elapsed > timeToRemove)
	            EffManager.single.RemoveEff(uid);
        }

        /// <summary>
        /// Removes this effect through EffManager at once, regardless of loop state or time.
        /// </summary>
        public void DestroyEffect()
        {
            EffManager.single.RemoveEff(uid);
        }
    }
}

/*
 * Plays one animation track of an effect template on one effect child. It turns elapsed time into
 * values and pushes them onto the child through a per-type delegate chosen once in the
 * constructor. Effect calls Update each frame with the time since the effect started. Active and
 * Event tracks fire their keys one by one as their times pass, while every other type interpolates
 * between the two keys around the current time with an easing curve. Both paths fill lastValues
 * (and eventKey for events) before calling the delegate, which reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using EffectSys;

namespace EffectSys
{
    public class Animator
    {
        [HideInInspector]
        public EffAni ani;
        [HideInInspector]
        public EffChild target;

        /// <summary>
        /// Chosen once in the constructor from ani.type; a type without a case leaves it null.
        /// </summary>
        private AdjustKey adjust;
        /// <summary>
        /// True for Active and Event tracks, which fire discrete keys through _update_event instead
        /// of interpolating.
        /// </summary>
        private bool eventCheck;
        /// <summary>
        /// Set when a non-looping interpolated track passes its last key, after which Update does
        /// nothing.
        /// </summary>
        private bool end;

        /// <summary>
        /// On the event path, the index of the last key already fired, where -1 means none yet in
        /// this pass; on the interpolated path, the key after elapsed, or the last key.
        /// </summary>
        private int idxUpper;
        /// <summary>
        /// Current output values, one per value of the first key; every Adjust method reads from
        /// here.
        /// </summary>
        private float[] lastValues;

        /// <summary>
        /// Sum of loopLength over finished loop passes, subtracted in Update so each pass sees
        /// times from zero again.
        /// </summary>
        private float loopPitch;

        [HideInInspector]
        public int skillIndex = -1;

        /// <summary>
        /// The event key being fired, stored in _update_event so AdjustEventKey can read it.
        /// </summary>
        private EventSys.EventKey eventKey;
        [HideInInspector]
        public EffChild extra;

        /// <summary>
        /// World position where an Arrive track starts, captured on the first AdjustArrive call.
        /// </summary>
        Vector3 posStart = Vector3.zero;
        bool getPosStart;

        public Animator(EffChild targetTo, int skillIndex, EffAni aniTo)
        {
			target = targetTo;
            ani = aniTo;
            // The extra child is resolved by name only here, so it must already be linked when the
            // track is attached.
            if( ani.extra.Length > 0 )
            {
                extra = target.owner.GetChild(ani.extra);
            }
			// Starting at float.MaxValue makes the first interpolated value differ, so the first
			// interpolated update always reaches adjust.
			lastValues = new float[ani.listKey[0].values.Length];
			for (int i = 0; i < lastValues.Length; i++)
				lastValues[i] = float.MaxValue;

            eventCheck = ani.type == AniType.Active || ani.type == AniType.Event;
            // Event tracks start at -1 so key 0 is the first candidate; interpolated tracks keep
            // 0.
            if (eventCheck)
                idxUpper = -1;

            switch (ani.type)
            {
                case AniType.Pos: adjust = AdjustPosKey; break;
                case AniType.PosX: adjust = AdjustPosXKey; break;
                case AniType.PosY: adjust = AdjustPosYKey; break;
                case AniType.PosZ: adjust = AdjustPosZKey; break;
                case AniType.Scale: adjust = AdjustScaleKey; break;
                case AniType.ScaleX: adjust = AdjustScaleXKey; break;
                case AniType.ScaleY: adjust = AdjustScaleYKey; break;
                case AniType.ScaleZ: adjust = AdjustScaleZKey; break;
                case AniType.Rot: adjust = AdjustRotKey; break;
                case AniType.Euler: adjust = AdjustEulerKey; break;
                case AniType.Rate: adjust = AdjustRateKey; break;
                case AniType.Arrive: adjust = AdjustArrive; break;
                
                case AniType.Alpha: adjust = AdjustAlphaKey; break;
                case AniType.UV: adjust = AdjustUVKey; break;
                case AniType.TexScale: adjust = AdjustTexScaleKey; break;
                case AniType.TexOffset: adjust = AdjustTexOffsetKey; break;

                case AniType.Active: adjust = AdjustActiveKey; break;
                case AniType.Event: adjust = AdjustEventKey; break;
            }
        }

        public void Update(float elapsed)
        {
            if (end) return;

            if (!eventCheck)
                _update_smooth(elapsed - loopPitch);
            else
                _update_event(elapsed - loopPitch);
        }

        /// <summary>
        /// Starts a new loop pass by resetting the key index as the constructor does and moving the
        /// time origin; loopLength 2 at elapsed 2.1 gives a local time of 0.1 on the next Update.
        /// </summary>
        private void _rewind()
        {
            idxUpper = eventCheck ? -1 : 0;
            loopPitch += ani.loopLength;
        }

        private void _update_event( float elapsed )
        {
            if (target == null) return;

            int idxNext = idxUpper + 1;
            // Past the last key the pass is over: a looping track rewinds here, one Update after
            // its last key fired, and otherwise stays idle.
            if (idxNext > ani.listKey.Count - 1)
            {
                if (ani.loop)
                    _rewind();
                return;
            }

            if (idxNext < 0 || idxNext > ani.listKey.Count)
            {
                GameDebug.LogError("EventKey Index Out of Range!!!!!! ");
                return;
            }

            // Fires every key whose time has passed in order, so one long frame can fire several
            // keys.
            while (elapsed >= ani.listKey[idxNext].time )
            {
                idxUpper = idxNext;

                bool andGoNext = false;
                if (ani.type == AniType.Event)
                {
                    eventKey = ani.listKey[idxNext];
                    // Before time_to_repeat the key acts as a jump back without running: with
                    // idxNext 5 and values[0] 2, idxUpper becomes 2, so the next Update restarts
                    // at key 3.
                    if (elapsed < eventKey.time_to_repeat)
                    {
                        idxUpper = idxNext - 1 - (int)eventKey.values[0];
                        break;
                    }

                    // Once the repeat time has passed, a key with a positive time_to_repeat is
                    // stepped over without running; one with 0 or less runs as an ordinary event.
                    if (eventKey.time_to_repeat > 0)
                    {
                        andGoNext = true;

                    }
                }
                else
                {
                    // Active keys are not interpolated; the key's first value is copied as is for
                    // AdjustActiveKey.
                    lastValues[0] = ani.listKey[idxNext].values[0];
                }
                
                if (andGoNext == false)
                    adjust();
                

                idxNext++;
                if (idxNext > ani.listKey.Count - 1)
                    break;
            }
        }
		
		private void _update_smooth(float elapsed)
		{
			if (target == null)
				return;

            // While the child is hidden no key is advanced; once it shows again, the while loop
            // below catches up to the current time.
            if (target.gameObject.activeInHierarchy == false)
            {
                return;
            }


			if (idxUpper == -1)
				return;

			// idxDown ends as the key at or before elapsed and idxUpper as the one after; before
			// the first key both are 0, which holds key 0's values.
			var idxDown = Mathf.Max(0, idxUpper - 1);
            // 다음 이벤트 키가 존재한다.
			while(ani.listKey[idxUpper].time <= elapsed)
			{
				idxDown = idxUpper;

                // At the last key a looping track rewinds with both indices at 0, so this frame
                // writes key 0's values; otherwise the child is hidden and the track ends after
                // writing the last key's values.
                if ( idxDown == ani.listKey.Count-1 )
				{
					if (ani.loop)
					{
						_rewind();
						idxDown = idxUpper;
					}
					else
					{
						target.gameObject.SetActive(false);
						end = true;
					}
					break;
				}
				idxUpper++;
			}
			
			bool anyValueChanged = false;
			float leftTime = ani.listKey[idxDown].time;
			// Keys at 1.0 and 3.0 with elapsed 1.5 give alpha 0.25; equal key times give alpha 0
			// instead of a division by zero.
			float delta = ani.listKey[idxUpper].time - leftTime;
			float alpha;
			// A segment's easing comes from its upper key.
			var alg = ani.listKey[idxUpper].alg;
			if (delta == 0f)
				alpha = 0.0f;
			else
				alpha = (elapsed - leftTime) / delta;
			// Reshapes alpha for the segment; at 0.5, Inc gives about 0.293, Dec about 0.707, Bnc
			// 0.5 and DexA about 0.655.
			switch (alg)
			{
				case EventSys.Alg.Inc:
					alpha = 1 - Mathf.Cos(alpha * Mathf.PI * 0.5f);
					break;
				case EventSys.Alg.Dec:
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f);
					break;
				case EventSys.Alg.Bnc:
					alpha = 0.5f - Mathf.Cos(alpha * Mathf.PI) * 0.5f;
					break;
				// Dex applies the sine ease-out four times over, for a steeper start and a longer
				// tail.
				case EventSys.Alg.Dex:
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f);
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f);
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f);
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f);
					break;
				case EventSys.Alg.DexA:
					// DexA mixes 75% sine ease-out with 25% linear.
					float v = alpha * 0.25f;
					alpha = Mathf.Sin(alpha * Mathf.PI * 0.5f) * 0.75f + v;
					break;
				case EventSys.Alg.Set:
					// Set holds the lower key's values until the upper key is reached.
					alpha = alpha < 1f ? 0f : 1f;
					break;
			}
			
			float oneLess = 1.0f - alpha;
			for (int i = 0; i < lastValues.Length; ++i)
			{
				// Lower key weighted by 1 - alpha plus upper key weighted by alpha, per component.
				float value = ani.listKey[idxDown].values[i] * oneLess + ani.listKey[idxUpper].values[i] * alpha;
				if (lastValues[i] != value)
					anyValueChanged = true;
				lastValues[i] = value;
			}
			// Nothing is pushed to the child while values stay the same, such as between two equal
			// keys.
			if (!anyValueChanged)
				return;
			
			adjust();
		}

        private delegate void AdjustKey();

        /// <summary>
        /// A value below 1 turns off and 1 or more turns on; with option "renderer" only the child
        /// Renderer components are toggled, otherwise the GameObject itself.
        /// </summary>
        private void AdjustActiveKey()
        {
            if (lastValues[0] < 1)
            {
                if (ani.option == "renderer")
                {
                    Renderer[] r = target.GetComponentsInChildren<Renderer>();
                    Debug.Log("Off Renderers = " + r.Length.ToString());
                    if (r != null)
                    {
                        foreach (var item in r)
                        {
                            item.enabled = false;
                        }
                    }
                }
                else
                {
                    if (target.gameObject.activeSelf)
                    {
                        target.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (ani.option == "renderer")
                {
                    Renderer[] r = target.GetComponentsInChildren<Renderer>();
                    Debug.Log("On Renderers = " + r.Length.ToString());
                    if (r != null)
                    {
                        foreach (var item in r)
                        {
                            item.enabled = true;
                        }
                    }
                }
                else
                {
                    target.gameObject.SetActive(true);
                    // CheckRefUnit runs only after activation in the GameObject path.
                    target.CheckRefUnit();
                }
            }
        }

        static Dictionary<string, int> us;

        private void AdjustAlphaKey()
        {
            target.SetAlpha(lastValues[0]);
        }

        /// <summary>
        /// Moves the child in world space from where it stood on the first call toward extra's
        /// current position, so the goal follows extra; rate 0.25 gives 75% start and 25% extra.
        /// </summary>
        private void AdjustArrive()
        {
            if( getPosStart == false )
            {
                getPosStart = true;
                posStart = target.transform.position;
            }

            float rate = lastValues[0];
            target.transform.position = posStart * (1-rate) + extra.transform.position * rate;
        }

        private void AdjustEulerKey()
        {
            // Values 0-2 are x, y and z angles in degrees.
            target.transform.localRotation = Quaternion.Euler(new Vector3(lastValues[0], lastValues[1], lastValues[2]));
        }

        private void AdjustEventKey()
        {
            // Events fire only while EffManager.active_evt is set and the effect still has its
            // owner and unit transform.
            if (!EffManager.active_evt)
                return;

            if (null == target)
                return;

            if (null == target.owner)
                return;

            if (null == target.owner.transUnit)
                return;

            var gkey = eventKey.key;

            if (gkey == "independent")
            {
                // With the diff_ani option the child stays attached when the creating animation
                // matches the unit's, checked against UnitBase.cat and then the parent
                // JDRUnitView's current animation.
                if (eventKey.Contains("diff_ani"))
                {
                    UnitBase p = target.owner.transUnit.GetComponent<UnitBase>();
                    if (p != null)
                    {
                        if (target.owner.aniCreated == p.cat)
                            return; ;
                    }
                    // parent 체크
                    if (target.owner.transUnit.parent != null)
                    {
                        JDRUnitView pview = target.owner.transUnit.parent.GetComponent<JDRUnitView>();
                        if (pview != null)
                        {
                            if (target.owner.UaniCreated == pview.Umodel.curAni)
                                return;
                        }
                    }
                    
                }

                // Re-parents the child under the effect's Starter, detaching it from whatever it
                // followed.
                target.transform.parent = target.owner.transStarter;
            }
            else if (gkey == "hit" || gkey == "life_eff" || gkey == "consume_eff"
                    || gkey == "add_buff")
            {
                // These keys run from the effect root with the effect's filter and this track.
                eventKey.Run(target.owner.transform, target.owner.filter, skillIndex, ani);
            }
            else if (gkey == "set_slash" || gkey == "set_sphere" || gkey == "set_cylinder"
                    || gkey == "make_eff" || gkey == "rec_eff")
            {
                // Shape and effect-making keys run from this child's transform with the effect's
                // filter.
                eventKey.Run(target.transform, target.owner.filter, skillIndex, null);
            }
            else
            {
                // Any other key runs from the unit's transform with no filter.
                eventKey.Run(target.owner.transUnit, null, skillIndex, null);
            }
        }

        private void AdjustPosKey()
        {
            // Position tracks write the local position through myTrans; the single-axis variants
            // keep the other two axes.
            target.myTrans.localPosition = new Vector3(lastValues[0], lastValues[1], lastValues[2]);
        }

        private void AdjustPosXKey()
        {
            Vector3 pos = target.myTrans.localPosition;
            pos.x = lastValues[0];
            target.myTrans.localPosition = pos;
        }

        private void AdjustPosYKey()
        {
            Vector3 pos = target.myTrans.localPosition;
            pos.y = lastValues[0];
            target.myTrans.localPosition = pos;
        }

        private void AdjustPosZKey()
        {
            Vector3 pos = target.myTrans.localPosition;
            pos.z = lastValues[0];
            target.myTrans.localPosition = pos;
        }

        private void AdjustRateKey()
        {
            target.SetRate(lastValues[0]);
        }

        private void AdjustRotKey()
        {
            // Values 0-2 give the rotation axis, normalized here, and value 3 the angle in
            // degrees.
            Vector3 vAxis = new Vector3(lastValues[0], lastValues[1], lastValues[2]);
            target.myTrans.localRotation = Quaternion.AngleAxis(lastValues[3], vAxis.normalized);
        }

        private void AdjustScaleKey()
        {
            target.SetScale(new Vector3(lastValues[0], lastValues[1], lastValues[2]));
        }

        private void AdjustScaleXKey()
        {
            target.SetScaleX(lastValues[0]);
        }

        private void AdjustScaleYKey()
        {
            target.SetScaleY(lastValues[0]);
        }

        private void AdjustScaleZKey()
        {
            target.SetScaleZ(lastValues[0]);
        }

        private void AdjustTexOffsetKey()
        {
            target.SetTexOffset(new Vector2(lastValues[0], lastValues[1]));
        }

        private void AdjustTexScaleKey()
        {
            target.SetTexScale(new Vector2(lastValues[0], lastValues[1]));
        }

        private void AdjustUVKey()
        {
            target.SetUV(new Vector2(lastValues[0], lastValues[1]));
        }
    }
}

/*
 * Sets up and drives one part of an effect. After Awake caches the transform and renderer, the
 * owning Effect calls Init with an EffObj template. Init names and layers the object, links it to
 * a parent, applies material, texture, tint and scale, places and rotates it, and starts any
 * template-requested coroutines. Afterwards the owner can adjust alpha, colour, scale and texture
 * through the setters. SetRate stores a progress value that the Util coroutines read each frame as
 * they move, turn or stretch the transform toward targets until the target disappears. OnDestroy
 * releases the distortion use, the material and, in most cases, the mesh.
 */
using UnityEngine;
using System.Collections;

namespace EffectSys {

    public class EffChild : MonoBehaviour {

        /// <summary>
        /// Both are cached in Awake, so Init and the coroutines avoid repeated lookups. myRender is
        /// null when the object has no Renderer.
        /// </summary>
        public Transform myTrans;
        public Renderer myRender;

        // UnityInspector
        [HideInInspector]
        public Color color;
        [HideInInspector]
        public bool link_effect = false;

        // Map
        [HideInInspector]
        public Effect owner;
        [HideInInspector]
        public EffObj template;

        /// <summary>
        /// Holds the last value given to SetRate. ThiefDagger treats it as 0..1 progress split at
        /// 0.5. The homing coroutines scale their step by it, so at 0 they stand still. UtilAim
        /// uses 1 minus it as a chase factor.
        /// </summary>
        private float rate_saved = 0.0f;
        /// <summary>
        /// Set only when Init took a use on SpaceDistortion, so OnDestroy makes the matching EndUse
        /// call for those children alone.
        /// </summary>
        private bool use_distorion = false;

        //============================================================================================================================
        // Unity Function.
        //============================================================================================================================
        private void Awake() {
            myTrans = transform;
            myRender = GetComponent<Renderer>();
        }

        /// <summary>
        /// Applies only when the template sets set_pos_on_active. The unit's world position and
        /// rotation are copied into this child's local position and rotation.
        /// </summary>
        public void CheckRefUnit() {
            if (template.set_pos_on_active == false)
                return;
            myTrans.localPosition = owner.transUnit.position;
            myTrans.localRotation = owner.transUnit.rotation;
        }

        /// <summary>
        /// Needs Awake to have run first, because it uses myTrans and myRender. The order of steps
        /// matters. LinkChild runs before scaling so lossyScale reflects the new parent for
        /// UnitRef. The material is assigned before texture, tint and queue so those land on it.
        /// The active flag is applied before coroutines start, because StartCoroutine needs an
        /// active object.
        /// </summary>
        public virtual void Init(Effect ownerTo, EffObj templateTo) {
            gameObject.name = templateTo.name;
            this.owner = ownerTo;
            this.template = templateTo;

            // Delayed Remove
            if (template.delayed_remove > 0.0f) {
                owner.listDelayedRemove.Add(this);
            }

            // Attach
            if (template.distortion) {
                // Layer choice: distortion children go on layer 11 and take a distortion use.
                // Otherwise the effect template's layer is used when it is nonzero, then the
                // unit's layer when there is a unit, and if neither applies the layer is left
                // unchanged.
                gameObject.layer = 11;
                use_distorion = true;
                SpaceDistortion.obj.Use();
            }
            else if (owner.template.layer != 0)
                gameObject.layer = owner.template.layer;
            else if (owner.transUnit != null)
                gameObject.layer = ownerTo.transUnit.gameObject.layer;
            owner.LinkChild(template.parent, myTrans);

            // Material
            if (template.render != string.Empty) {
                // When the lookup fails, an error is logged and the renderer keeps whatever
                // material it had. Shadows are switched on only when a material is found.
                Material material = EffManager.single.GetMaterial(template.render);
                if (material) {
                    myRender.receiveShadows = true;
                    myRender.castShadows = true;
                    myRender.material = material;
                }
                else {
                    GameDebug.LogError("Can not found materal '" + template.render + "'");
                }
            }
            if (myRender) {
                // Tex!!
                if (template.tex_name != string.Empty) {
                    string useTex = template.tex_name;
                    if (template.tex_random > 0) {
                        // Appends a random index to the texture name. With tex_random 3, the
                        // integer Random.Range yields 0, 1 or 2, so "name" becomes "name0",
                        // "name1" or "name2".
                        useTex += Random.Range(0, template.tex_random);
                    }
                    myRender.material.mainTexture = EffManager.single.GetTex(useTex, gameObject);
                }

                // Color
                color = template.GetColor(owner);
                // SetAlpha and SetColor later rewrite this same _TintColor property.
                myRender.material.SetColor("_TintColor", color);

                // Tex
                myRender.material.mainTextureScale = template.texScale;
                myRender.material.mainTextureOffset = template.texOffset;
            }
            // Size
            Vector3 set_scale = template.size;
            // Worked example: with size (1,2,1) and a lossy x scale of 1.5 after linking, the
            // scale passed to SetScale is (1.5,3,1.5).
            if (template.parent == "UnitRef") {
                // UnitRef는 scale.x을 읽어서 일정 비율로 유지 해준다.
                set_scale *= myTrans.lossyScale.x;
            }
            SetScale(set_scale);

            // Pos
            if (template.ref_unit == false) {
                // Without ref_unit, rotation is reset so that euler below applies from identity.
                // With ref_unit, the existing rotation is kept and euler is multiplied onto it.
                myTrans.localRotation = Quaternion.identity;
            }
            Vector3 pos = template.pos;
            // Height comes from the UnitBase first, then the JDRUnitView. If neither exists, an
            // error is logged and the default of 1 is used.
            if (template.y_use_unit_top) {
                float height = 1f;
                UnitBase unitBase = owner.unit;
                JDRUnitView unitView = owner.unitView;
                if (unitBase != null) {
                    height = unitBase.height;
                }
                else if (unitView != null) {
                    height = unitView.Height;
                }
                else {
                    GameDebug.LogError("can not found component<Unit> in transUnit");
                }
                pos.y = height;
            }
            else if (template.y_name.Length > 0) {
                pos.y = template.GetFloat(template.y_name, owner.transUnit);
            }
            _set_start_pos(pos);

            // Rotate
            Vector3 rot = template.euler;
            // 365 lies outside 0..360 and marks an axis for randomising. Euler (0,365,0), for
            // example, gives a random yaw on each spawn.
            if (rot.x == 365.0f)
                rot.x = Random.Range(0f, 360f);
            if (rot.y == 365.0f)
                rot.y = Random.Range(0f, 360f);
            if (rot.z == 365.0f)
                rot.z = Random.Range(0f, 360f);
            myTrans.localRotation *= Quaternion.Euler(rot);

            // Active
            if (!template.active)
                gameObject.SetActive(false);

            // Render Queue
            if (template.queue != 0) {
                // Queue is an offset from 3000, Unity's transparent queue. A queue of 10 gives
                // 3010, and -5 gives 2995.
                if (myRender && myRender.material) {
                    myRender.material.renderQueue = 3000 + template.queue;
                }
            }

            // tiling
            if (template.tiling.z > 0) {
                // A positive tiling.z turns tiling on. x and y are truncated to int tile counts,
                // and z becomes the cycle.
                Tiling tiling = gameObject.AddComponent<Tiling>();
                tiling.tile_x = (int)template.tiling.x;
                tiling.tile_y = (int)template.tiling.y;
                tiling.cycle = template.tiling.z;
                tiling.random_start = template.random_tiling;
                tiling.ignore_time_scale = owner.template.ignoreTimeScale;
            }

            // static angle
            if (template.static_angle && gameObject.activeInHierarchy)
                StartCoroutine(UtilStaticAngle());

            // From Ground
            if (template.from_gr && gameObject.activeInHierarchy)
                StartCoroutine(UtilFromGround());
        }

        /// <summary>
        /// Keeps the current tint's RGB and replaces only its alpha.
        /// </summary>
        public virtual void SetAlpha(float alpha) {
            Color origin = myRender.material.GetColor("_TintColor");
            origin.a = alpha;
            myRender.material.SetColor("_TintColor", origin);
        }
        public virtual void SetColor(Color col) {
            myRender.material.SetColor("_TintColor", col);
        }
        public virtual void SetRate(float rate) {
            rate_saved = rate;
        }
        /// <summary>
        /// With global_size, the unit's local scale is divided out, floored at 0.1 per axis so a
        /// zero axis cannot blow up. Example: scale (2,2,2) on a unit scaled (4,1,0) gives
        /// (0.5,2,20).
        /// </summary>
        public virtual void SetScale(Vector3 scale) {
            if (template.global_size == true && owner.transUnit) {
                Vector3 parentLocalScale = Vector3.Max(new Vector3(0.1f, 0.1f, 0.1f), owner.transUnit.localScale);
                myTrans.localScale = new Vector3(scale.x / parentLocalScale.x, scale.y / parentLocalScale.y, scale.z / parentLocalScale.z);
            }
            else {
                myTrans.localScale = scale;
            }
        }
        /// <summary>
        /// These per-axis setters overwrite one component directly, without the global_size
        /// compensation that SetScale applies.
        /// </summary>
        public virtual void SetScaleX(float scale_x) {
            Vector3 origin = myTrans.localScale;
            origin.x = scale_x;
            myTrans.localScale = origin;
        }
        public virtual void SetScaleY(float scale_y) {
            Vector3 origin = myTrans.localScale;
            origin.y = scale_y;
            myTrans.localScale = origin;
        }
        public virtual void SetScaleZ(float scale_z) {
            Vector3 origin = myTrans.localScale;
            origin.z = scale_z;
            myTrans.localScale = origin;
        }
        public virtual void SetTexOffset(Vector2 offsetTex) {
            myRender.material.mainTextureOffset = offsetTex;
        }
        public virtual void SetTexScale(Vector2 scaleTex) {
            myRender.material.mainTextureScale = scaleTex;
        }
        public virtual void SetTexture(Texture tex) {
            myRender.material.mainTexture = tex;
        }
        public virtual void SetUV(Vector2 uv) {
        }

        //============================================================================================================================
        // Util Function.
        //============================================================================================================================
        public IEnumerator ThiefDagger(EffChild childDagger) {
            if (!childDagger)
                yield break;

            myTrans.position = childDagger.transform.position;
            Vector3 origin = myTrans.localPosition;
            // The dagger's position and uid are read before RemoveEff, and the dagger is not
            // touched afterwards.
            EffManager.single.RemoveEff(childDagger.owner.uid);
            while (true) {
                if (rate_saved < 0.5f) {
                    float rate = rate_saved * 2.0f;
                    myTrans.localPosition = origin * (1.0f - rate) + template.pos * rate;
                }
                else {
                    float rate = (rate_saved - 0.5f) * 2.0f;
                    myTrans.localPosition = template.pos * (1.0f - rate);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Steps every child particle system by unscaled delta each frame, so they keep playing
        /// when Time.timeScale is 0 or low. Restart false continues from the current state.
        /// </summary>
        public IEnumerator UtilAdvanceParticles() {
            ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
            while (true) {
                foreach (ParticleSystem particle in ps) {
                    particle.Simulate(Time.unscaledDeltaTime, false, false);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Keeps the world y at ground height plus template.pos.y. Ground height comes from
        /// World.grid, then WorldView's Grid, and otherwise the current y is used.
        /// </summary>
        public IEnumerator UtilFromGround() {
            Vector3 last_set = Vector3.zero;
            while (true) {
                Vector3 origin = myTrans.position;
                // Comparing against last_set skips the height query on frames when nothing else
                // has moved the object.
                if (last_set != origin) {
                    float height = origin.y;
                    if (World.grid != null) {
                        height = World.grid.GetHeight(origin);
                    } else if(XSingleton<WorldView>.Singleton != null && XSingleton<WorldView>.Singleton.Grid != null) {
                        height = XSingleton<WorldView>.Singleton.Grid.GetHeight(origin);
                    }
                    height += template.pos.y;

                    origin.y = height;
                    myTrans.position = origin;
                    last_set = origin;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Puts the child on the line from its parent toward the target, flattened to y 0. The
        /// distance is clamped to [min_dist, max_dist], and a bound that is not positive is
        /// ignored. Example: a target 10 away with max_dist 6 ends up 6 along. Stops when the world
        /// is gone or the uid leaves dicUnit.
        /// </summary>
        public IEnumerator UtilTargetPos2(UnitBattle unitTar, float min_dist, float max_dist) {
            int uid = unitTar.uid;
            while (true) {
                if (!World.single)
                    break;

                if (World.single.dicUnit.ContainsKey(uid) == false) {
                    break;
                }

                Vector3 parent = myTrans.parent.position;
                Vector3 origin = myTrans.position;
                Vector3 posTar = unitTar.transform.localPosition;

                Vector3 dir = posTar - parent;
                float length = dir.magnitude;
                if (min_dist > 0 || max_dist > 0) {
                    if (min_dist > 0)
                        length = Mathf.Max(min_dist, length);
                    if (max_dist > 0)
                        length = Mathf.Min(max_dist, length);
                    dir = dir.normalized * length;
                }

                Vector3 pos = parent + dir;
                pos.y = 0.0f;
                myTrans.position = pos;
                yield return null;
            }
        }

        /// <summary>
        /// Same placement for a unit view. Unity's overloaded null check ends the loop once the
        /// view object is destroyed.
        /// </summary>
        public IEnumerator UtilTargetPos2(JDRUnitView unitTar, float min_dist, float max_dist) {
            int uid = unitTar.Index;
            while (true) {
                if (null == unitTar) {
                    yield break;
                }

                Vector3 parent = myTrans.parent.position;
                Vector3 origin = myTrans.position;
                Vector3 posTar = unitTar.transform.localPosition;

                Vector3 dir = posTar - parent;
                float length = dir.magnitude;
                if (min_dist > 0 || max_dist > 0) {
                    if (min_dist > 0)
                        length = Mathf.Max(min_dist, length);
                    if (max_dist > 0)
                        length = Mathf.Min(max_dist, length);
                    dir = dir.normalized * length;
                }

                Vector3 pos = parent + dir;
                pos.y = 0.0f;
                myTrans.position = pos;
                yield return null;
            }
        }

        /// <summary>
        /// Moves toward the target's mid-height by at most rate_saved*maxSpeed*deltaTime. The step
        /// is capped at the remaining distance, so it never overshoots. Example: rate 0.5 and
        /// maxSpeed 10 at 60 fps move about 0.083 per frame.
        /// </summary>
        public IEnumerator UtilHoming(UnitBattle unitTar, float maxSpeed) {
            int uid = unitTar.uid;
            while (true) {
                if (!World.single)
                    break;

                if (World.single.dicUnit.ContainsKey(uid) == false) {
                    break;
                }
                Vector3 origin = myTrans.position;
                Vector3 posTar = unitTar.transform.localPosition;
                posTar.y += (unitTar.height * 0.5f); 

                Vector3 dir = posTar - origin;
                float dist = dir.magnitude;
                float move = Mathf.Min(dist, rate_saved * maxSpeed * Time.deltaTime);
                myTrans.position = origin + dir.normalized * move;
                yield return null;
            }
        }

        /// <summary>
        /// View version of the homing step, ending once the view is destroyed.
        /// </summary>
        public IEnumerator UtilHoming(JDRUnitView unitTar, float maxSpeed) {
            long uid = unitTar.Index;
            while (true) {
                if( null == unitTar) {
                    yield break;
                }

                Vector3 origin = myTrans.position;
                Vector3 posTar = unitTar.transform.localPosition;
                posTar.y += ( unitTar.Height * 0.5f );

                Vector3 dir = posTar - origin;
                float dist = dir.magnitude;
                float move = Mathf.Min(dist, rate_saved * maxSpeed * Time.deltaTime);
                myTrans.position = origin + dir.normalized * move;
                yield return null;
            }
        }

        /// <summary>
        /// Follows the owner's UnitBattle every frame. In Raid worlds it follows that unit's
        /// nearest target instead, when one exists. Ends at once if there is no unit, and otherwise
        /// when the unit leaves dicUnit.
        /// </summary>
        public IEnumerator UtilLinkMe() {
            if (!owner.transUnit)
                yield break;
            UnitBattle unit = owner.transUnit.GetComponent<UnitBattle>();
            if (!unit)
                yield break;
            int uid = unit.uid;
            while (true) {
                if (!World.single)
                    break;

                if (World.single.dicUnit.ContainsKey(uid) == false) {
                    break;
                }
                if (World.single.eWorldType == World.Type.Raid && unit.tarNearest)
                    myTrans.position = unit.tarNearest.transform.position;
                else
                    myTrans.position = unit.transform.position;
                yield return null;
            }
        }

        /// <summary>
        /// Turns the child to face a point by the unit. With front &gt; 0, the aim point is the
        /// unit's position plus an offset no longer than front. That offset is the unit's forward,
        /// or the direction to posTar, which closes 1 - rate_saved of its gap to the nearest target
        /// each frame (rate_saved 0.75 closes 25%; 0 snaps). A child named "target", if the owner
        /// has one, is then placed where the aim ray meets the unit's height.
        /// </summary>
        public IEnumerator UtilAim(UnitBattle unitTar, float front) {
            int uid = unitTar.uid;
            Vector3 posTar = Vector3.zero;
            if (unitTar) {
                posTar = unitTar.tarNearest ? unitTar.tarNearest.transform.position : unitTar.transform.position;
            }
            while (true) {
                if (!World.single)
                    break;

                if (World.single.dicUnit.ContainsKey(uid) == false) {
                    break;
                }
                if (front > 0) {
                    Quaternion rot = myTrans.rotation;
                    Vector3 dir = unitTar.transform.forward * front;
                    if (unitTar.tarNearest) {
                        float rate = 1 - rate_saved;
                        Vector3 tarNear = unitTar.tarNearest.transform.position;
                        if (rate < 1.0f) {
                            posTar += (tarNear - posTar) * rate;
                        }
                        else {
                            posTar = tarNear;
                        }
                        dir = posTar - unitTar.transform.position;
                        if (dir.sqrMagnitude > (front * front)) {
                            dir = dir.normalized * front;
                        }
                    }
                    myTrans.LookAt(unitTar.transform.position + dir);
                    // LookAt has already set the new rotation. Blending from the saved rot with t
                    // = deltaTime*4, about 0.067 at 60 fps, smooths the turn.
                    myTrans.rotation = Quaternion.Lerp(rot, transform.rotation, Time.deltaTime * 4);
                }
                else {
                    myTrans.LookAt(unitTar.transform.position);
                }
                EffChild target = owner.GetChild("target");
                if (target) {
                    Vector3 look = myTrans.forward;
                    // Moving along look by dy/look.y changes y by exactly dy, landing on the
                    // unit's level. Example: from y 5 with look.y -0.5 and unit y 0, the point is
                    // 10 along look. The -0.01 threshold skips rays that are flat or point up.
                    if (myTrans.lossyScale.x > 0) {
                        if (look.y < -0.01f) {
                            Transform trTar = target.transform;
                            Vector3 myPos = myTrans.position;
                            float dy = unitTar.transform.position.y - myPos.y;
                            trTar.position = myPos + look * dy / (look.y);
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// View version using TargetNearest; it ends when the view is destroyed.
        /// </summary>
        public IEnumerator UtilAim(JDRUnitView unitTar, float front) {
            long uid = unitTar.Index;
            Vector3 posTar = Vector3.zero;
            if (unitTar) {
                posTar = unitTar.TargetNearest ? unitTar.TargetNearest.transform.position : unitTar.transform.position;
            }
            while (true) {
                if (null == unitTar) {
                    yield break;
                }

                if (front > 0) {
                    Quaternion rot = myTrans.rotation;
                    Vector3 dir = unitTar.transform.forward * front;
                    if (unitTar.TargetNearest) {
                        float rate = 1 - rate_saved;
                        Vector3 tarNear = unitTar.TargetNearest.transform.position;
                        if (rate < 1.0f) {
                            posTar += (tarNear - posTar) * rate;
                        }
                        else {
                            posTar = tarNear;
                        }
                        dir = posTar - unitTar.transform.position;
                        if (dir.sqrMagnitude > (front * front)) {
                            dir = dir.normalized * front;
                        }
                    }
                    myTrans.LookAt(unitTar.transform.position + dir);
                    myTrans.rotation = Quaternion.Lerp(rot, transform.rotation, Time.deltaTime * 4);
                }
                else {
                    myTrans.LookAt(unitTar.transform.position);
                }
                EffChild target = owner.GetChild("target");
                if (target) {
                    Vector3 look = myTrans.forward;
                    if (myTrans.lossyScale.x > 0) {
                        if (look.y < -0.01f) {
                            Transform trTar = target.transform;
                            Vector3 myPos = myTrans.position;
                            float dy = unitTar.transform.position.y - myPos.y;
                            trTar.position = myPos + look * dy / (look.y);
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Advances along the flattened forward at forward*rate_saved units per second. While the
        /// target uid is in dicUnit, it yaws toward the target by at most spd degrees per second.
        /// No turn is made when the target is 120 degrees or more off (dot ≤ -0.5).
        /// </summary>
        public IEnumerator UtilForwardHoming(UnitBattle unitTar, float forward, float spd) {
            int uid = -1;
            if (unitTar) {
                uid = unitTar.uid;
            }

            spd = Mathf.Abs(spd);
            while (true) {
                if (!World.single)
                    break;

                Vector3 origin = myTrans.position;

                //move forward
                Vector3 dir = myTrans.rotation * Vector3.forward;
                dir.y = 0;
                dir.Normalize();
                Vector3 move = dir * forward * Time.deltaTime * rate_saved;
                myTrans.position = origin + move;

                if (World.single.dicUnit.ContainsKey(uid)) {
                    //to target
                    Vector3 posTar = unitTar.transform.localPosition;
                    Vector3 dirToTar = posTar - origin;
                    dirToTar.y = 0;
                    dirToTar.Normalize();

                    if (Vector3.Dot(dir, dirToTar) > -0.5f) {
                        //must send never next pos (left or right)
                        Quaternion test = Quaternion.FromToRotation(dir, dirToTar);

                        // eulerAngles.y is in 0..360, so values over 180 become negative to turn
                        // the short way; 350 becomes -10.
                        float yRot = test.eulerAngles.y;
                        if (yRot > 180f) {
                            yRot -= 360f;
                        }

                        //clamp
                        float max = spd * Time.deltaTime;
                        // Example: spd 90 at 60 fps allows 1.5 degrees per frame.
                        yRot = Mathf.Clamp(yRot, -max, max);

                        //apply
                        Vector3 newAngle = transform.eulerAngles;
                        newAngle.y += yRot;
                        myTrans.eulerAngles = newAngle;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// View version; target presence is checked in WorldView.ElementViews, and the loop ends
        /// when the view is destroyed.
        /// </summary>
        public IEnumerator UtilForwardHoming(JDRUnitView unitTar, float forward, float spd) {
            int uid = -1;
            if (unitTar) {
                uid = unitTar.Index;
            }

            spd = Mathf.Abs(spd);
            while (true) {
                if (null == unitTar) {
                    yield break;
                }

                Vector3 origin = myTrans.position;

                //move forward
                Vector3 dir = myTrans.rotation * Vector3.forward;
                dir.y = 0;
                dir.Normalize();
                Vector3 move = dir * forward * Time.deltaTime * rate_saved;
                myTrans.position = origin + move;

                if (XSingleton<WorldView>.Singleton.ElementViews.ContainsKey(uid)) {
                    //to target
                    Vector3 posTar = unitTar.transform.localPosition;
                    Vector3 dirToTar = posTar - origin;
                    dirToTar.y = 0;
                    dirToTar.Normalize();

                    if (Vector3.Dot(dir, dirToTar) > -0.5f) {
                        //must send never next pos (left or right)
                        Quaternion test = Quaternion.FromToRotation(dir, dirToTar);

                        float yRot = test.eulerAngles.y;
                        if (yRot > 180f) {
                            yRot -= 360f;
                        }

                        //clamp
                        float max = spd * Time.deltaTime;
                        yRot = Mathf.Clamp(yRot, -max, max);

                        //apply
                        Vector3 newAngle = transform.eulerAngles;
                        newAngle.y += yRot;
                        myTrans.eulerAngles = newAngle;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Pulls the child toward the owner's unit with Lerp factor spd*deltaTime, an exponential
        /// approach; spd 3 at 60 fps closes 5% of the gap per frame. The y value is read after the
        /// one-frame delay and then held fixed.
        /// </summary>
        public IEnumerator UtilCenterHoming(float spd) {
            int uid = -1;
            if (owner.transUnit) {
                uid = owner.transUnit.GetComponent<UnitBattle>().uid;
            } else {
                yield break;
            }

            //1frame delayed
            yield return null;
            float originY = myTrans.position.y;

            while (true) {
                if (!World.single)
                    break;

                if (World.single.dicUnit.ContainsKey(uid) == false) {
                    break;
                }

                Vector3 moved = Vector3.Lerp(transform.position, owner.transUnit.position, spd * Time.deltaTime);
                moved.y = originY;
                myTrans.position = moved;
                yield return null;
            }
        }

        /// <summary>
        /// Captures the rotation at start and reimposes it every frame, so the child keeps its
        /// world orientation while its parent turns.
        /// </summary>
        public IEnumerator UtilStaticAngle() {
            Quaternion rot = myTrans.rotation;
            yield return null;
            while (true) {
                myTrans.rotation = rot;
                yield return null;
            }
        }

        /// <summary>
        /// Sets local z each frame to the world distance from the parent to trTar.
        /// </summary>
        public IEnumerator UtilTargetDistZ(Transform trTar) {
            if (trTar == null)
                yield break;
            while (true) {
                Vector3 origin = myTrans.localPosition;
                origin.z = Vector3.Distance(myTrans.parent.position, trTar.position);
                myTrans.localPosition = origin;
                yield return null;
            }
        }

        /// <summary>
        /// Runs once rather than looping. It moves to trTar, then clamps the local offset to limit,
        /// so a target 8 away with limit 5 ends 5 along the same direction.
        /// </summary>
        public IEnumerator UtilTargetPos(Transform trTar, float limit) {
            myTrans.position = trTar.position;
            Vector3 local = myTrans.localPosition;
            if (local.magnitude > limit) {
                local = local.normalized * limit;
                myTrans.localPosition = local;
            }

            yield return null;
        }

        /// <summary>
        /// Local x scale follows the parent-to-target distance, capped at max, plus additional,
        /// never below 0. Example: distance 12, max 10 and additional -2 give 8.
        /// </summary>
        public IEnumerator UtilTargetScaleX(Transform trTar, float additional, float max) {
            while (true) {
                Vector3 origin = myTrans.localScale;
                float dis = Mathf.Min(max, Vector3.Distance(myTrans.parent.position, trTar.position));
                origin.x = Mathf.Max(0, dis + additional);
                myTrans.localScale = origin;
                yield return null;
            }
        }

        /// <summary>
        /// Parents containing "Target_" keep the position LinkChild gave them. With ref_unit, pos
        /// is rotated by the unit and offset by its position. Example: pos (0,0,1) on a unit at
        /// (5,0,0) facing +x becomes local (6,0,0).
        /// </summary>
        protected void _set_start_pos(Vector3 pos) {
            if (template.parent.Contains("Target_"))
                return;

            if (template.ref_unit) {
                pos = owner.transUnit.rotation * pos;
                pos += owner.transUnit.position;
            }
            myTrans.localPosition = pos;
        }

        //============================================================================================================================
        // Unity Event.
        //============================================================================================================================
        protected virtual void OnDestroy() {
            // Materials and meshes are not freed with the GameObject, so they are destroyed here
            // explicitly.
            if (use_distorion && SpaceDistortion.obj != null) {
                SpaceDistortion.obj.EndUse();
            }

            if (myRender && myRender.sharedMaterial) {
                Destroy(myRender.sharedMaterial);
            }
            // ChildMesh children and those with extern_eff keep their mesh; for all others the
            // MeshFilter's mesh is destroyed.
            if (GetType() != typeof(ChildMesh) && string.IsNullOrEmpty(template.extern_eff)) {
                MeshFilter mf = gameObject.GetComponent<MeshFilter>();
                if (mf) {
                    Destroy(mf.sharedMesh);
                }
            }
        }

        /// <summary>
        /// Unity stops coroutines when an object is deactivated, so they restart on every enable.
        /// OnEnable can also run before Init, for example when the component is added, while
        /// template is still null.
        /// </summary>
        void OnEnable() {
            if (template == null)
                return;
            if (template.static_angle)
                StartCoroutine(UtilStaticAngle());
            if (template.from_gr)
                StartCoroutine(UtilFromGround());
        }
    }
}

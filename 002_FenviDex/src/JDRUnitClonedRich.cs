/*
 * Drives a clone through a timed slide along a decaying push, snapping its position through the
 * world grid. A real clone gets road correction, pulls the owner to itself after half its
 * lifetime, then re-enables the owner's model and is destroyed. Other clones swell, flatten and
 * shrink to nothing, spawning a vanishing effect on the way. The aggro effect added in Start is
 * tracked by idEff so OnDestroy can remove it.
 */
using UnityEngine;
using EffectSys;

public class JDRUnitClonedRich : MonoBehaviour {
    private int idEff = -1;
    [HideInInspector] public bool fake_tar = false;
    [HideInInspector] public JDRUnitView owner;
    [HideInInspector] public Vector2 push;
    [HideInInspector] public bool real = false;

    private bool effect = false;
    private float timeLength = 0.5f;
    private bool onetime_event = false;
    private float timeToStart = 0f;
    private FieldGrid grid;

    /// <summary>
    /// Must run before Start, which reads effect and timeLength; for non-real clones Start then
    /// adds 0 to 0.5 s more.
    /// </summary>
    public void SetTime(float length) {
        effect = true;
        timeLength = length;
    }

    private void _set_fake_pos(Transform tr) {
        if (owner == null || World.single == null) return;
        if (grid != null && grid.for_raid) return;
        var list = XSingleton<WorldView>.Singleton.Per.GetUnitViewsByCamp(owner.Camp);
        foreach (var v in list) {

        }
    }

    private void OnDestroy() {
        if (idEff > -1) {
            EffManager.single.RemoveEff(idEff);
        }
    }

	private void Start () {
        grid = XSingleton<WorldView>.Singleton.Grid;
        timeToStart = Time.timeSinceLevelLoad;
        if (!real) {
            timeLength += Random.Range(0f, 0.5f);
        }

        if (effect) {
            GameObject ge = new GameObject("Effect");
            ge.transform.parent = transform;
            UtilSys.JUtil.InitTransform(ge.transform);
            var ef = EffManager.single.Add("richmond_aggro", transform, false);
            if (ef != null) {
                idEff = ef.uid;
            }
        }
    }
	
	// Update is called once per frame
	private void Update () {
        var dt = Time.timeSinceLevelLoad - timeToStart;
        if (dt < timeLength) {

            // Each frame moves 10·deltaTime of the remaining push and subtracts it, so push decays
            // geometrically; at 60 fps a sixth of what remains is applied per frame. Push x maps
            // to world x, push y to world z.
            var push_temp = Time.deltaTime * 10f * push;
            push -= push_temp;
            var pos = transform.localPosition;
            pos.x += push_temp.x;
            pos.z += push_temp.y;

            // 如果是真的，则进行road check
            if (real) {
                Vector2 offset;
                if (grid.CheckAtRoad(owner.zone, new Vector2(pos.x, pos.z), owner.RadiusRoad, out offset)) {
                    pos.x += offset.x;
                    pos.z += offset.y;
                }
            }

            transform.localPosition = grid.GetVector3(pos);

            // 对真身而已
            if (real) {
                // Past half the lifetime, the camera teleports to the owner once, guarded by
                // onetime_event. From then on the owner copies the clone's position every frame.
                if (dt > timeLength * 0.5f) {
                    if (!onetime_event) {
                        onetime_event = true;
                        XSingleton<WorldView>.Singleton.MyCamera.TeleportTarget(owner.transform);
                    }

                    owner.transform.localPosition = transform.localPosition;
                    owner.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
            }

            // 假的目标
            if (fake_tar) {
                _set_fake_pos(transform);
            }
        }
        else if (real) {
            owner.Umodel.SetSmrEnable(true);

            Destroy(gameObject);
        }
        else {
            // dt now measures time since the lifetime ended.
            dt -= timeLength;
            if (dt > 0.2f && !onetime_event) {
                onetime_event = true;
                EffManager.single.Add("vanishing_dark_free", transform.localPosition);
            }

            var len = 0.4f;
            var per = dt / len;
            var t = Mathf.Min(1f, per);
            // Ease-in curve: f rises from 0 to 1 over the first 0.4 s.
            var f = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);

            var sc = 1f;
            // Scale grows to 1.5 by per 1, holds until per 1.3, then drops 2 per unit of per,
            // reaching 0 at per 2.05 (0.82 s). The z scale flattens toward a 0.02 floor.
            if (per > 1.3f) {
                sc = Mathf.Max(0, 1.5f - (per - 1.3f) * 2f);
            }
            else {
                sc = 1f + f * 0.5f;
            }

            transform.localScale = new Vector3(
                sc,
                sc,
                Mathf.Max(0.02f, 1f - f)
            );

            // Exact zero is reachable because Mathf.Max clamps sc to 0.
            if (sc == 0f) {
                if (fake_tar) {
                    _set_fake_pos(null);
                }

                Destroy(gameObject);
            }
        }
    }
}

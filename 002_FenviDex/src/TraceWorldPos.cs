/*
 * Keeps a UI element pinned over a world point: on enable and every frame, Trace projects the
 * followed Transform, or else the stored position, through Camera.main and puts the element's
 * anchors there with no offset.
 */
using UnityEngine;

public class TraceWorldPos : MonoBehaviour {

    private Transform lookAtTarget;

    private Transform target;

    private RectTransform tran;

    private Vector3 worldPos;

	// Use this for initialization
	void Awake () {
        tran = GetComponent<RectTransform>();
	}
	
    void OnEnable()
    {
        Trace();
    }

    private void Trace()
    {
        // A set Transform wins over SetTarget(Vector3); setting it back to null falls back to the
        // stored position.
        Vector3 tPos = (target == null) ? worldPos : target.position;

        Vector3 viewPoint = Camera.main.WorldToViewportPoint(tPos);
        // Viewport coordinates run 0 to 1 like anchors, so a point at screen centre gives anchors
        // at (0.5, 0.5).
        tran.anchorMin = viewPoint;
        tran.anchorMax = viewPoint;
        tran.anchoredPosition = Vector2.zero;
        if (lookAtTarget != null)
            this.transform.LookAt(lookAtTarget, Vector3.back);
    }

    public void SetLookAtTarget(Transform lookAt)
    {
        lookAtTarget = lookAt;
    }

    public void SetTarget(Vector3 pos)
    {
        worldPos = pos;
    }

    public void SetTarget(Transform trace)
    {
        this.target = trace;
    }

	// Update is called once per frame
	void Update () {
        Trace();
	}
}

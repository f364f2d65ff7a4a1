/*
 * Represents a capsule as a segment from s to e with radius r, and draws its camera-facing outline
 * through the shared Lines instance. Both constructors set the endpoints and then call _init,
 * which caches the axis u = e − s that Draw and the hit tests read. Assigning s or e afterwards
 * leaves u stale.
 */
using UnityEngine;

public class Capsule
{
	public Capsule(UnityEngine.Vector3 sTo, UnityEngine.Vector3 eTo, float rTo)
	{
		this.s = sTo;
		this.e = eTo;
		this.r = rTo;
		this._init();
	}

	/// <summary>
	/// Sphere form: the centre is split 0.02 apart along world x, so u is never zero.
	/// </summary>
	public Capsule(UnityEngine.Vector3 c, float rTo)
	{
		this.s = c;
		this.e = c;
		this.s.x = this.s.x - 0.01f;
		this.e.x = this.e.x + 0.01f;
		this.r = rTo;
		this._init();
	}

	public void Draw(string id, Color col, float width)
	{
		Lines single = Lines.single;
		if (single == null)
		{
			return;
		}
		// The current camera is used only when it is named "SceneCamera", otherwise the main
		// camera; with neither, nothing is drawn.
		Camera camera = (Camera.current == null) ? Camera.main : ((!(Camera.current.name == "SceneCamera")) ? Camera.main : Camera.current);
		if (camera == null)
		{
			return;
		}
		// Below an axis length of 0.002 only the two cap outlines are drawn; the sphere
		// constructor's 0.02 axis stays above that limit.
		bool isSphere = this.u.magnitude < 0.002f;
		Vector3 normalized = this.u.normalized;
		Transform transform = camera.transform;
		Vector3 b = transform.localPosition - this.s;
		Vector3 b2 = transform.localPosition - this.e;
		// Each edge offset is perpendicular to the axis and to the line to the camera, so it marks
		// a silhouette side. The cross product is redone from the first offset point to refine it,
		// then scaled to r. EdgeB repeats this with the axis reversed.
		Vector3 startEdgeA = Vector3.Cross(this.u, b).normalized;
		startEdgeA = Vector3.Cross(this.u, transform.localPosition - (this.s + startEdgeA * this.r)).normalized;
		startEdgeA *= this.r;
		Vector3 startEdgeB = Vector3.Cross(-this.u, b).normalized;
		startEdgeB = Vector3.Cross(-this.u, transform.localPosition - (this.s + startEdgeB * this.r)).normalized;
		startEdgeB *= this.r;
		// The tip is perpendicular to the view line and to the edge-to-edge chord, flipped so the
		// start cap bulges away from e; the end tip is flipped toward +u instead.
		Vector3 startTip = Vector3.Cross(b, startEdgeB - startEdgeA).normalized;
		startTip *= this.r;
		if (Vector3.Dot(startTip, this.u) > 0f)
		{
			startTip = -startTip;
		}
		Vector3 endEdgeA = Vector3.Cross(this.u, b2).normalized;
		endEdgeA = Vector3.Cross(this.u, transform.localPosition - (this.e + endEdgeA * this.r)).normalized;
		endEdgeA *= this.r;
		Vector3 endEdgeB = Vector3.Cross(-this.u, b2).normalized;
		endEdgeB = Vector3.Cross(-this.u, transform.localPosition - (this.e + endEdgeB * this.r)).normalized;
		endEdgeB *= this.r;
		Vector3 endTip = Vector3.Cross(b2, endEdgeB - endEdgeA).normalized;
		endTip *= this.r;
		if (Vector3.Dot(endTip, this.u) < 0f)
		{
			endTip = -endTip;
		}
		if (!isSphere)
		{
			single.Lock(id + "CylinderL", col);
			single.Add(startEdgeA + this.s);
			single.Add(endEdgeA + this.e);
			single.Lock(id + "CylinderR", col);
			single.Add(startEdgeB + this.s);
			single.Add(endEdgeB + this.e);
			single.Lock(id + "CylinderID", col);
			// 361 steps from 0 to 360 degrees close each ring on its first point.
			for (int i = 0; i < 361; i++)
			{
				single.Add(this.s + Quaternion.AngleAxis((float)i, normalized) * startEdgeA);
			}
			single.Lock(id + "CylinderIU", col);
			for (int j = 0; j < 361; j++)
			{
				single.Add(this.e + Quaternion.AngleAxis((float)j, normalized) * endEdgeA);
			}
		}
		single.Lock(id + "CylinderOD", col);
		float angle;
		Vector3 axis;
		float angle2;
		Vector3 axis2;
		// Each cap is two arcs, edgeA to tip and then tip to edgeB, with one point per whole
		// degree of the rotation; the second arc also takes its end point. The arc radius blends
		// linearly between the end vectors' lengths, which are all r here.
		Quaternion.FromToRotation(startEdgeA, startTip).ToAngleAxis(out angle, out axis);
		Quaternion.FromToRotation(startTip, startEdgeB).ToAngleAxis(out angle2, out axis2);
		int firstArcDegrees = (int)angle;
		int secondArcDegrees = (int)angle2;
		float edgeALen = startEdgeA.magnitude;
		float tipLen = startTip.magnitude;
		float edgeBLen = startEdgeB.magnitude;
		Vector3 vector = startEdgeA.normalized;
		for (int k = 0; k < firstArcDegrees; k++)
		{
			float firstArcFrac = (float)k / (float)firstArcDegrees;
			single.Add(this.s + Quaternion.AngleAxis((float)k, axis) * vector * (edgeALen * (1f - firstArcFrac) + tipLen * firstArcFrac));
		}
		vector = startTip.normalized;
		for (int l = 0; l < secondArcDegrees + 1; l++)
		{
			float secondArcFrac = (float)l / (float)secondArcDegrees;
			single.Add(this.s + Quaternion.AngleAxis((float)l, axis2) * vector * (tipLen * (1f - secondArcFrac) + edgeBLen * secondArcFrac));
		}
		single.Lock(id + "CylinderOU", col);
		Quaternion.FromToRotation(endEdgeA, endTip).ToAngleAxis(out angle, out axis);
		Quaternion.FromToRotation(endTip, endEdgeB).ToAngleAxis(out angle2, out axis2);
		firstArcDegrees = (int)angle;
		secondArcDegrees = (int)angle2;
		edgeALen = endEdgeA.magnitude;
		tipLen = endTip.magnitude;
		edgeBLen = endEdgeB.magnitude;
		vector = endEdgeA.normalized;
		for (int m = 0; m < firstArcDegrees; m++)
		{
			float firstArcFrac = (float)m / (float)firstArcDegrees;
			single.Add(this.e + Quaternion.AngleAxis((float)m, axis) * vector * (edgeALen * (1f - firstArcFrac) + tipLen * firstArcFrac));
		}
		vector = endTip.normalized;
		for (int n = 0; n < secondArcDegrees + 1; n++)
		{
			float secondArcFrac = (float)n / (float)secondArcDegrees;
			single.Add(this.e + Quaternion.AngleAxis((float)n, axis2) * vector * (tipLen * (1f - secondArcFrac) + edgeBLen * secondArcFrac));
		}
		single.Unlock();
	}

	private void _init()
	{
		this.u = this.e - this.s;
	}

	public UnityEngine.Vector3 s;
	public UnityEngine.Vector3 e;
    public UnityEngine.Vector3 u;
    public float r;
}

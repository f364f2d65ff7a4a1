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
	/// Near-sphere capsule: ends 0.02 apart along x so the axis u is never zero.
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
		// The editor scene view camera is used when it is rendering; otherwise the main camera.
		Camera camera = (Camera.current == null) ? Camera.main : ((!(Camera.current.name == "SceneCamera")) ? Camera.main : Camera.current);
		if (camera == null)
		{
			return;
		}
		// Axis shorter than 0.002 is treated as a sphere and the side lines and rings are skipped.
		bool isSphere = this.u.magnitude < 0.002f;
		Vector3 normalized = this.u.normalized;
		Transform transform = camera.transform;
		Vector3 b = transform.localPosition - this.s;
		Vector3 b2 = transform.localPosition - this.e;
		// Silhouette edge offsets at each end, found by crossing the axis with the direction to
		// the camera and refining once from the first estimate.
		Vector3 normalized2 = Vector3.Cross(this.u, b).normalized;
		normalized2 = Vector3.Cross(this.u, transform.localPosition - (this.s + normalized2 * this.r)).normalized;
		normalized2 *= this.r;
		Vector3 normalized3 = Vector3.Cross(-this.u, b).normalized;
		normalized3 = Vector3.Cross(-this.u, transform.localPosition - (this.s + normalized3 * this.r)).normalized;
		normalized3 *= this.r;
		Vector3 normalized4 = Vector3.Cross(b, normalized3 - normalized2).normalized;
		normalized4 *= this.r;
		// The start cap outline must bulge away from the axis direction, the end cap toward it.
		if (Vector3.Dot(normalized4, this.u) > 0f)
		{
			normalized4 = -normalized4;
		}
		Vector3 normalized5 = Vector3.Cross(this.u, b2).normalized;
		normalized5 = Vector3.Cross(this.u, transform.localPosition - (this.e + normalized5 * this.r)).normalized;
		normalized5 *= this.r;
		Vector3 normalized6 = Vector3.Cross(-this.u, b2).normalized;
		normalized6 = Vector3.Cross(-this.u, transform.localPosition - (this.e + normalized6 * this.r)).normalized;
		normalized6 *= this.r;
		Vector3 normalized7 = Vector3.Cross(b2, normalized6 - normalized5).normalized;
		normalized7 *= this.r;
		if (Vector3.Dot(normalized7, this.u) < 0f)
		{
			normalized7 = -normalized7;
		}
		if (!isSphere)
		{
			single.Lock(id + "CylinderL", col);
			single.Add(normalized2 + this.s);
			single.Add(normalized5 + this.e);
			single.Lock(id + "CylinderR", col);
			single.Add(normalized3 + this.s);
			single.Add(normalized6 + this.e);
			single.Lock(id + "CylinderID", col);
			for (int i = 0; i < 361; i++)
			{
				single.Add(this.s + Quaternion.AngleAxis((float)i, normalized) * normalized2);
			}
			single.Lock(id + "CylinderIU", col);
			for (int j = 0; j < 361; j++)
			{
				single.Add(this.e + Quaternion.AngleAxis((float)j, normalized) * normalized5);
			}
		}
		single.Lock(id + "CylinderOD", col);
		float angle;
		Vector3 axis;
		float angle2;
		Vector3 axis2;
		Quaternion.FromToRotation(normalized2, normalized4).ToAngleAxis(out angle, out axis);
		Quaternion.FromToRotation(normalized4, normalized3).ToAngleAxis(out angle2, out axis2);
		// Arcs are drawn one point per whole degree, so fractional degrees of the arc are dropped.
		int firstArcDegrees = (int)angle;
		int secondArcDegrees = (int)angle2;
		float magnitude = normalized2.magnitude;
		float magnitude2 = normalized4.magnitude;
		float magnitude3 = normalized3.magnitude;
		Vector3 vector = normalized2.normalized;
		for (int k = 0; k < firstArcDegrees; k++)
		{
			float firstArcFrac = (float)k / (float)firstArcDegrees;
			single.Add(this.s + Quaternion.AngleAxis((float)k, axis) * vector * (magnitude * (1f - firstArcFrac) + magnitude2 * firstArcFrac));
		}
		vector = normalized4.normalized;
		for (int l = 0; l < secondArcDegrees + 1; l++)
		{
			float secondArcFrac = (float)l / (float)secondArcDegrees;
			single.Add(this.s + Quaternion.AngleAxis((float)l, axis2) * vector * (magnitude2 * (1f - secondArcFrac) + magnitude3 * secondArcFrac));
		}
		single.Lock(id + "CylinderOU", col);
		Quaternion.FromToRotation(normalized5, normalized7).ToAngleAxis(out angle, out axis);
		Quaternion.FromToRotation(normalized7, normalized6).ToAngleAxis(out angle2, out axis2);
		firstArcDegrees = (int)angle;
		secondArcDegrees = (int)angle2;
		magnitude = normalized5.magnitude;
		magnitude2 = normalized7.magnitude;
		magnitude3 = normalized6.magnitude;
		vector = normalized5.normalized;
		for (int m = 0; m < firstArcDegrees; m++)
		{
			float firstArcFrac = (float)m / (float)firstArcDegrees;
			single.Add(this.e + Quaternion.AngleAxis((float)m, axis) * vector * (magnitude * (1f - firstArcFrac) + magnitude2 * firstArcFrac));
		}
		vector = normalized7.normalized;
		for (int n = 0; n < secondArcDegrees + 1; n++)
		{
			float secondArcFrac = (float)n / (float)secondArcDegrees;
			single.Add(this.e + Quaternion.AngleAxis((float)n, axis2) * vector * (magnitude2 * (1f - secondArcFrac) + magnitude3 * secondArcFrac));
		}
		single.Unlock();
	}

	/// <summary>
	/// u must be recomputed whenever s or e changes, as it is not updated automatically.
	/// </summary>
	private void _init()
	{
		this.u = this.e - this.s;
	}

	public UnityEngine.Vector3 s;
	public UnityEngine.Vector3 e;
    public UnityEngine.Vector3 u;
    public float r;
}

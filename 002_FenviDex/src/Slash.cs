/*
 * Describes a flat fan attack: origin p, unit plane normal u, a forward vector dirF whose length
 * is the reach d, and a half-angle a in degrees. _init derives d and the edge vectors dirL and
 * dirR by rotating dirF by −a and +a around u, and only runs at construction.
 */
using UnityEngine;

public class Slash
{
	public Slash(UnityEngine.Vector3 pTo, UnityEngine.Vector3 uTo, UnityEngine.Vector3 fTo, float aTo)
	{
		this.p = pTo;
		this.u = uTo.normalized;
		this.dirF = fTo;
		this.a = aTo;
		this._init();
	}

	public void Draw(string id, Color col, float width)
	{
		Lines single = Lines.single;
		if (single == null)
		{
			return;
		}
		single.Lock(id, col, width);
		single.Add(this.p + this.dirR);
		single.Add(this.p);
		single.Add(this.p + this.dirL);
		int halfAngle = (int)this.a;
		for (int i = -halfAngle; i < halfAngle + 1; i++)
		{
			single.Add(this.p + Quaternion.AngleAxis((float)i, this.u) * this.dirF);
		}
	}

	private void _init()
	{
		this.d = this.dirF.magnitude;
		this.dirL = Quaternion.AngleAxis(-this.a, this.u) * this.dirF;
		this.dirR = Quaternion.AngleAxis(this.a, this.u) * this.dirF;
	}

	public float a;

	public float d;

	public Vector3 dirF;

	public Vector3 dirL;

	public Vector3 dirR;

	public Vector3 p;

	public Vector3 u;
}

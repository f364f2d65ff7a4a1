/*
 * Resolves a bound's bones under a root once, then builds a world-space Capsule from their current
 * pose on each GetCapsule call. Each end is a bone position plus an offset rotated into that
 * bone's frame, and zero offsets skip the rotation.
 */
using UnityEngine;

public class BoundReal
{
	public BoundReal(Transform root, BoundInfo info)
	{
		this.tr = ((info.bone != "root") ? Any.FindDeep(root, info.bone) : root);
		if (this.tr == null)
		{
			GameDebug.LogError("Can not found bound bone '" + info.bone + "'");
		}
		// With no bone_ex, both ends follow the same bone.
		if (info.bone_ex.Length == 0)
		{
			this.tr_ex = this.tr;
		}
		else
		{
			this.tr_ex = ((!(info.bone_ex == "root")) ? Any.FindDeep(root, info.bone_ex) : root);
		}
		if (this.tr_ex == null)
		{
			GameDebug.LogError("Can not found bound bone '" + info.bone_ex + "'");
		}
		// Offsets and radius are pre-scaled by the root's x scale only, because TransformDirection
		// rotates without scaling.
		float x = root.localScale.x;
		this.pos = info.pos * x;
		this.pos_ex = info.pos_ex * x;
		this.radius = info.radius * x;
		this.zero_pos = (this.pos.sqrMagnitude == 0f);
		this.zero_pos_ex = (this.pos_ex.sqrMagnitude == 0f);
	}

	public Capsule GetCapsule()
	{
		Vector3 vector = this.tr.position;
		if (!this.zero_pos)
		{
			vector += this.tr.TransformDirection(this.pos);
		}
		Vector3 endPos = this.tr_ex.position;
		if (!this.zero_pos_ex)
		{
			endPos += this.tr_ex.TransformDirection(this.pos_ex);
		}
		return new Capsule(vector, endPos, this.radius);
	}

	public UnityEngine.Vector3 pos;

	public UnityEngine.Vector3 pos_ex;

	public float radius;

	public Transform tr;

	public Transform tr_ex;

	public float last_time_hit = -1f;

	public bool zero_pos;

	public bool zero_pos_ex;
}

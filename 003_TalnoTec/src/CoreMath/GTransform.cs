namespace CoreMath
{
	/// <summary>
	/// Position, rotation and scale relative to an optional parent. World values are worked out
	/// through the parent chain.
	/// </summary>
	public class GTransform
	{
		public GVector3 localPosition = GVector3.zero;
		public GQuaternion localRotation = GQuaternion.identity;
		public GVector3 localScale = GVector3.one;

		GTransform _parent;

		public string Name;

		/// <summary>
		/// Setting a parent keeps the local values, so the world position moves with the parent.
		/// </summary>
		public GTransform parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public GVector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public GQuaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : GQuaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// World scale: the local scales multiplied down the parent chain, rotation ignored.
		/// </summary>
		public GVector3 scale
		{
			get
			{
				if (_parent == null)
					return localScale;
				GVector3 p = _parent.scale;
				return new GVector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public GVector3 forward
		{
			get { return rotation * GVector3.forward; }
		}

		/// <summary>
		/// With worldPositionStays the world position and rotation are kept; otherwise the local
		/// values are kept.
		/// </summary>
		public void SetParent(GTransform p, bool worldPositionStays)
		{
			GVector3 pos = position;
			GQuaternion rot = rotation;
			_parent = p;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>
		/// Turns forward toward the world point, up kept up.
		/// </summary>
		public void LookAt(GVector3 worldPosition)
		{
			GVector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1E-10f)
				rotation = GQuaternion.LookRotation(dir, GVector3.up);
		}

		/// <summary>
		/// Local point to world point: scale, rotate, move, then the same for each parent.
		/// </summary>
		public GVector3 TransformPoint(GVector3 p)
		{
			GVector3 scaled = new GVector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			GVector3 world = localPosition + localRotation * scaled;
			return _parent == null ? world : _parent.TransformPoint(world);
		}

		public GVector3 InverseTransformPoint(GVector3 p)
		{
			GVector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
			GVector3 v = GQuaternion.Inverse(localRotation) * (local - localPosition);
			return new GVector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		/// <summary>
		/// Local direction to world direction; scale and position do not apply.
		/// </summary>
		public GVector3 TransformDirection(GVector3 d)
		{
			return rotation * d;
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}

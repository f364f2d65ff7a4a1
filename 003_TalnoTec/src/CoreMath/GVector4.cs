namespace CoreMath
{
	/// <summary>
	/// Four floats, used for colours (x, y, z, w = r, g, b, a).
	/// </summary>
	public struct GVector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public GVector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}
}

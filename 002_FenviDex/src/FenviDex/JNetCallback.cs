using UnityEngine;
using Nettention.Proud;

namespace FenviDex
{
	/// <summary>
	/// 호스트 위치를 얻는 콜백
	/// </summary>
	public delegate UnityEngine.Vector3 GetHostPos();
}

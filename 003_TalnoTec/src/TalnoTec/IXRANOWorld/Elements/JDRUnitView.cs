/*
 * Declares the view contracts. IVisableElementView covers any element that joins or leaves the
 * world under an integer index and can be bound to a GObject. IJDRUnitView adds a unit's
 * transforms, direction, position, state, AI tree and initial data.
 */
using System;
using System.Collections.Generic;

using JDRModel;
using Proto;
using CoreMath;
using EngineCore.Simulater;
using TalnoTec.IXRANOWorld.CommonData;
using FastBuf;
using EngineCore;

namespace TalnoTec.IXRANOWorld.Elements
{
	/// <summary>
	/// Join and exit take the index as a parameter, while Index can also be read and set as a
	/// property.
	/// </summary>
	public interface IVisableElementView
	{
		void OnJoinWorld(int index);
		void OnExitWorld(int index);
		void SetWorldElement(GObject el);
		int Index { get; set; }
		void CacheClear();
	}

	public partial interface IJDRUnitView : IVisableElementView
	{
		GVector3 GetDir();
		GTransform Transform { get; }
		GTransform RootTransform { get; }
		GVector3 GetPosistion();
		float AdjustAngle { get; }
		void SetVisable(bool visable);
		void SetControlBy(JDRUnit.ControlBy control_by);
		void SetState(JDRUnit.State state);
		void SetPosWithoutSync(GVector3 pos);
		void SetHeightWithoutSync(float height);
		/// <summary>
		/// Takes both the running tree root and the model node it was built from.
		/// </summary>
		void SetAiRoot(BehaviorTree.ITreeRoot root, JDRModel.AITree.TreeNode nodeRoot);
		bool SetMoveDirOwner(PVector2 dir, PVector2 position);
		void StopMoveOwner(PVector2 forward, PVector2 postion);
		/// <summary>
		/// The skill list and the cooldown-start dictionary are optional and default to null.
		/// </summary>
		void SetInitData(UnitBaseData initData, List<int> listSkillID = null, Dictionary<int, float> dictCoolStart = null);
	}
}

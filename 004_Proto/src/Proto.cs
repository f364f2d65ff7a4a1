/*
 * Defines the message bodies of a binary protocol, each a class implementing ISerializerable with
 * a ParseFormBinary method that fills its fields from a BinaryReader and a ToBinary method that
 * writes them to a BinaryWriter. A body has no tags or field names on the wire, so each pair of
 * methods must read and write the same fields in the same order with the same widths. Nested
 * vector, unit, hit and result types handle their own bytes through their own ParseFormBinary and
 * ToBinary. Lists go out as a 4-byte count followed by the elements, and the one string goes out
 * as a 4-byte UTF-8 byte length followed by the bytes. ProtoTool supplies a fixed protocol version
 * number, and MessageHandleAttribute lets a class be tagged with a type and an integer handle id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
#region 客户端发送数据
namespace Proto
{
	/// <summary>
	/// 同步移动方向
	/// </summary>
	public  class Notify_SetMoveDirOwner:ISerializerable
	{
		/// <summary>
		/// Index is the first field written and read here, as in each message below that has one,
		/// so a receiver can read those first 4 bytes before the rest of the body.
		/// </summary>
		public int Index;
		public PVector2 Position;
		public PVector2 Forward;
		public long TicksOfNow;
		#region constructor
		/// <summary>
		/// Both vectors are created up front because ToBinary calls methods on them, and a message
		/// sent straight after construction would otherwise fail on a null reference.
		/// </summary>
		public Notify_SetMoveDirOwner()
		{
			Position = new PVector2();
			Forward = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Wire layout is a 4-byte Index, then Position, then Forward, then an 8-byte
			// TicksOfNow; ToBinary below must keep this exact order.
			Index = reader.ReadInt32();
			// Each nested vector is re-created before it is parsed, so the parsed values do not
			// depend on what the field held before.
			Position = new PVector2();
			Position.ParseFormBinary(reader);
			Forward = new PVector2();
			Forward.ParseFormBinary(reader);
			// TicksOfNow is a long and takes 8 bytes; reading it with a 4-byte call would leave 4
			// bytes behind and misalign whatever is read next from the stream.
			TicksOfNow = reader.ReadInt64();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Mirrors ParseFormBinary field for field; reordering either side without the other
			// makes the receiver read Position bytes as Forward.
			writer.Write(Index);
			Position.ToBinary(writer);
			Forward.ToBinary(writer);
			writer.Write(TicksOfNow);
		}
		#endregion
	}
	public  class Notify_UnitStopMove:ISerializerable
	{
		/// <summary>
		/// Same layout as Notify_SetMoveDirOwner without the trailing 8-byte tick value, so the two
		/// bodies cannot be read with each other's parser.
		/// </summary>
		public int Index;
		public PVector2 Position;
		public PVector2 Forward;
		#region constructor
		public Notify_UnitStopMove()
		{
			Position = new PVector2();
			Forward = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Reads Index, then Position, then Forward, matching the write order in ToBinary.
			Index = reader.ReadInt32();
			Position = new PVector2();
			Position.ParseFormBinary(reader);
			Forward = new PVector2();
			Forward.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			Position.ToBinary(writer);
			Forward.ToBinary(writer);
		}
		#endregion
	}
	public class Notify_UnitSetTargetBest:ISerializerable
	{
		/// <summary>
		/// Two 4-byte ints, so the body is always exactly 8 bytes: Index, then TargetIndex.
		/// </summary>
		public int Index;
		public int TargetIndex;
		#region constructor
		public Notify_UnitSetTargetBest()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Index comes before TargetIndex; swapping these reads would still succeed but give
			// each field the other's value.
			Index = reader.ReadInt32();
			TargetIndex = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(TargetIndex);
		}
		#endregion
	}
	public  class Notify_CreateUnit:ISerializerable
	{
		/// <summary>
		/// Holds the largest fixed-layout body in this file, mixing ints, a long, nested objects, a
		/// bool, two bytes and a float; every width matters for alignment.
		/// </summary>
		public int Index;
		public PUnitInfo UnitInfo;
		public long AccountID;
		public PVector3 Pos;
		public PVector3 Forward;
		public bool Enable;
		public byte Camp;
		public byte ControlBy;
		public UnitBaseData initData;
		public float Scale;
		#region constructor
		/// <summary>
		/// All four nested objects are created here so ToBinary works on a new instance before any
		/// parse.
		/// </summary>
		public Notify_CreateUnit()
		{
			UnitInfo = new PUnitInfo();
			Pos = new PVector3();
			Forward = new PVector3();
			initData = new UnitBaseData();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Order on the wire: Index, UnitInfo, AccountID, Pos, Forward, Enable, Camp,
			// ControlBy, initData, Scale.
			Index = reader.ReadInt32();
			UnitInfo = new PUnitInfo();
			UnitInfo.ParseFormBinary(reader);
			AccountID = reader.ReadInt64();
			Pos = new PVector3();
			Pos.ParseFormBinary(reader);
			Forward = new PVector3();
			Forward.ParseFormBinary(reader);
			// ReadBoolean consumes one byte and ReadByte one byte each, so Enable, Camp and
			// ControlBy take three bytes together; Camp and ControlBy are limited to 0 through
			// 255.
			Enable = reader.ReadBoolean();
			Camp = reader.ReadByte();
			ControlBy = reader.ReadByte();
			initData = new UnitBaseData();
			initData.ParseFormBinary(reader);
			// Scale is read last, after the variable-size initData, so any size mismatch inside
			// initData shows up here as a wrong Scale.
			Scale = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// The write order must match ParseFormBinary; the Write overload is chosen by each
			// field's type, so changing Camp from byte to int would silently widen it to 4 bytes.
			writer.Write(Index);
			UnitInfo.ToBinary(writer);
			writer.Write(AccountID);
			Pos.ToBinary(writer);
			Forward.ToBinary(writer);
			writer.Write(Enable);
			writer.Write(Camp);
			writer.Write(ControlBy);
			initData.ToBinary(writer);
			writer.Write(Scale);
		}
		#endregion
	}
	public  class Notify_SetInitData:ISerializerable
	{
		/// <summary>
		/// Carries only an Index and a UnitBaseData, the same initData block that Notify_CreateUnit
		/// embeds near its end.
		/// </summary>
		public int Index;
		public UnitBaseData initData;
		#region constructor
		public Notify_SetInitData()
		{
			initData = new UnitBaseData();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Index first, then initData parsed by its own method.
			Index = reader.ReadInt32();
			initData = new UnitBaseData();
			initData.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			initData.ToBinary(writer);
		}
		#endregion
	}
	/// <summary>
	/// 创建技能
	/// </summary>
	public  class Notify_CreateSkill:ISerializerable
	{
		/// <summary>
		/// 固定参数
		/// </summary>
		public int Index;
		/// <summary>
		/// 读表参数
		/// </summary>
		public int SkillID;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public int OwnerIndex;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public int AITargetIndex;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public float StartTime;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public PVector2 UnitForward;
		#region constructor
		/// <summary>
		/// UnitForward is created so ToBinary never calls into a null vector.
		/// </summary>
		public Notify_CreateSkill()
		{
			UnitForward = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Four 4-byte ints come first (16 bytes), then the 4-byte StartTime float, then
			// UnitForward.
			Index = reader.ReadInt32();
			SkillID = reader.ReadInt32();
			OwnerIndex = reader.ReadInt32();
			AITargetIndex = reader.ReadInt32();
			StartTime = reader.ReadSingle();
			UnitForward = new PVector2();
			UnitForward.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Write order matches the read order above field for field.
			writer.Write(Index);
			writer.Write(SkillID);
			writer.Write(OwnerIndex);
			writer.Write(AITargetIndex);
			writer.Write(StartTime);
			UnitForward.ToBinary(writer);
		}
		#endregion
	}
	/// <summary>
	/// 创建随机技能
	/// </summary>
	public  class Notify_CreateSkillRandom:ISerializerable
	{
		/// <summary>
		/// 固定参数
		/// </summary>
		public int Index;
		/// <summary>
		/// 读表参数
		/// </summary>
		public int SkillID;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public int OwnerIndex;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public int AITargetIndex;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public float StartTime;
		/// <summary>
		/// 客户端参数
		/// </summary>
		public PVector2 UnitForward;
		/// <summary>
		/// One byte per entry on the wire, preceded by a 4-byte count; the constructor creates the
		/// list so ToBinary can write Count 0 for an empty list.
		/// </summary>
		public List<byte> TargetKeyArray;
		#region constructor
		public Notify_CreateSkillRandom()
		{
			UnitForward = new PVector2();
			TargetKeyArray = new List<byte>();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The first part of the body has the same layout as Notify_CreateSkill; the key list
			// follows it.
			Index = reader.ReadInt32();
			SkillID = reader.ReadInt32();
			OwnerIndex = reader.ReadInt32();
			AITargetIndex = reader.ReadInt32();
			StartTime = reader.ReadSingle();
			UnitForward = new PVector2();
			UnitForward.ParseFormBinary(reader);
			// The count is a 4-byte int giving the number of entries; for keys 3 and 7 the list
			// section is 02 00 00 00 03 07, six bytes in all.
			int countTargetKeyArray = reader.ReadInt32();
			// The post-decrement test runs the body count times; a count of zero or any negative
			// count reads no entries.
			while (countTargetKeyArray-- > 0){
				byte v_byte = 0;
				v_byte = reader.ReadByte();
				TargetKeyArray.Add(v_byte);
			}
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(SkillID);
			writer.Write(OwnerIndex);
			writer.Write(AITargetIndex);
			writer.Write(StartTime);
			UnitForward.ToBinary(writer);
			// Count is written before the entries so the reader knows how many single bytes to
			// take.
			writer.Write(TargetKeyArray.Count);
			foreach (byte a_byte in TargetKeyArray )
			{
				writer.Write(a_byte);
			}
		}
		#endregion
	}
	/// <summary>
	/// 不能释放的技能状态
	/// </summary>
	public  class Notify_FireSkillFailedState:ISerializerable
	{
		/// <summary>
		/// Body is Index, SkillID, a one-byte State and a 4-byte RemainCD float: 13 bytes.
		/// </summary>
		public int Index;
		public int SkillID;
		public byte State;
		public float RemainCD;
		#region constructor
		public Notify_FireSkillFailedState()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Same order as ToBinary: two ints, one byte, one float.
			Index = reader.ReadInt32();
			SkillID = reader.ReadInt32();
			State = reader.ReadByte();
			RemainCD = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(SkillID);
			writer.Write(State);
			writer.Write(RemainCD);
		}
		#endregion
	}
	/// <summary>
	/// 不能释放的技能-连续释放时间
	/// </summary>
	public  class Notify_FireSkillFailedTime:ISerializerable
	{
		/// <summary>
		/// Body is two ints followed by two floats, 16 bytes; CurTime is written before RemainCD.
		/// </summary>
		public int Index;
		public int SkillID;
		public float CurTime;
		public float RemainCD;
		#region constructor
		public Notify_FireSkillFailedTime()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Reads CurTime before RemainCD; both are floats, so a swapped order would go
			// unnoticed on parse.
			Index = reader.ReadInt32();
			SkillID = reader.ReadInt32();
			CurTime = reader.ReadSingle();
			RemainCD = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(SkillID);
			writer.Write(CurTime);
			writer.Write(RemainCD);
		}
		#endregion
	}
	/// <summary>
	/// 不能释放的技能-magic cd
	/// </summary>
	public  class Notify_FireSkillFailedDefault:ISerializerable
	{
		/// <summary>
		/// Body is Index, SkillID and RemainCD: 12 bytes.
		/// </summary>
		public int Index;
		public int SkillID;
		public float RemainCD;
		#region constructor
		public Notify_FireSkillFailedDefault()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			SkillID = reader.ReadInt32();
			RemainCD = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(SkillID);
			writer.Write(RemainCD);
		}
		#endregion
	}
	/// <summary>
	/// 技能使用动作之后通知客户端移除动作自身
	/// </summary>
	public  class Notify_OnSkillRemoveEffect:ISerializerable
	{
		/// <summary>
		/// Two 4-byte ints: Index then effectIndex, 8 bytes.
		/// </summary>
		public int Index;
		public int effectIndex;
		#region constructor
		public Notify_OnSkillRemoveEffect()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			effectIndex = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(effectIndex);
		}
		#endregion
	}
	/// <summary>
	/// 打断技能释放
	/// </summary>
	public  class Notify_StopSkill:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_StopSkill()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitPush:ISerializerable
	{
		/// <summary>
		/// Layout is Index, Forward, WishPosition, Position, the 4-byte pushTo float, then PushDir;
		/// pushTo sits between two vectors, so its place in both methods must stay fixed.
		/// </summary>
		public int Index;
		public PVector2 Forward;
		public PVector2 WishPosition;
		public PVector2 Position;
		public float pushTo;
		public PVector2 PushDir;
		#region constructor
		/// <summary>
		/// All four vectors are created here so ToBinary can run on a new instance.
		/// </summary>
		public Notify_UnitPush()
		{
			Forward = new PVector2();
			WishPosition = new PVector2();
			Position = new PVector2();
			PushDir = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Three vectors are parsed back to back, so a size change in PVector2 shifts every
			// later field, including pushTo.
			Index = reader.ReadInt32();
			Forward = new PVector2();
			Forward.ParseFormBinary(reader);
			WishPosition = new PVector2();
			WishPosition.ParseFormBinary(reader);
			Position = new PVector2();
			Position.ParseFormBinary(reader);
			pushTo = reader.ReadSingle();
			PushDir = new PVector2();
			PushDir.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Mirrors the read order: Index, Forward, WishPosition, Position, pushTo, PushDir.
			writer.Write(Index);
			Forward.ToBinary(writer);
			WishPosition.ToBinary(writer);
			Position.ToBinary(writer);
			writer.Write(pushTo);
			PushDir.ToBinary(writer);
		}
		#endregion
	}
	public  class Notify_ZeroPush:ISerializerable
	{
		/// <summary>
		/// Body is the Index followed by two vectors, Forward first and Position second.
		/// </summary>
		public int Index;
		/// <summary>
		/// 方向
		/// </summary>
		public PVector2 Forward;
		/// <summary>
		/// 目标位置
		/// </summary>
		public PVector2 Position;
		#region constructor
		public Notify_ZeroPush()
		{
			Forward = new PVector2();
			Position = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Forward is read before Position, matching ToBinary.
			Index = reader.ReadInt32();
			Forward = new PVector2();
			Forward.ParseFormBinary(reader);
			Position = new PVector2();
			Position.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			Forward.ToBinary(writer);
			Position.ToBinary(writer);
		}
		#endregion
	}
	/// <summary>
	/// 受击播报
	/// </summary>
	public  class Notify_PerBroadcastHit:ISerializerable
	{
		/// <summary>
		/// This body has no leading Index; it starts directly with the hit info block.
		/// </summary>
		public PHitInfo hit_info;
		public List<PPainer> listPainer;
		#region constructor
		/// <summary>
		/// The list is created empty so ToBinary writes a count of 0 when nothing was added.
		/// </summary>
		public Notify_PerBroadcastHit()
		{
			hit_info = new PHitInfo();
			listPainer = new List<PPainer>();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			hit_info = new PHitInfo();
			hit_info.ParseFormBinary(reader);
			// A 4-byte count gives the number of PPainer entries that follow; each entry parses
			// itself, so the section size depends on PPainer's own layout.
			int countlistPainer = reader.ReadInt32();
			while (countlistPainer-- > 0){
				PPainer v_PPainer = new PPainer();
				v_PPainer = new PPainer();
				v_PPainer.ParseFormBinary(reader);
				listPainer.Add(v_PPainer);
			}
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Writes the hit info, then the list count, then each entry in list order.
			hit_info.ToBinary(writer);
			writer.Write(listPainer.Count);
			foreach (PPainer a_PPainer in listPainer )
			{
				a_PPainer.ToBinary(writer);
			}
		}
		#endregion
	}
	public  class Notify_PerRefreshNPCBuff:ISerializerable
	{
		#region constructor
		/// <summary>
		/// ParseFormBinary reads nothing and ToBinary writes nothing, so this body is zero bytes
		/// long.
		/// </summary>
		public Notify_PerRefreshNPCBuff()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
		}
		#endregion
	}
	public  class Notify_PerStartRiot:ISerializerable
	{
		/// <summary>
		/// Body is the single 4-byte riotRatio float.
		/// </summary>
		public float riotRatio;
		#region constructor
		public Notify_PerStartRiot()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			riotRatio = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(riotRatio);
		}
		#endregion
	}
	public  class Notify_PerBattleResult:ISerializerable
	{
		/// <summary>
		/// Serialized as a 4-byte count and the entries, followed by the one-byte time_over flag.
		/// </summary>
		public List<BattleResult> results;
		public bool time_over;
		#region constructor
		/// <summary>
		/// The list is created so ToBinary can write a count of 0 for a new instance.
		/// </summary>
		public Notify_PerBattleResult()
		{
			results = new List<BattleResult>();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Each BattleResult parses its own bytes, so the reader must consume exactly what
			// BattleResult.ToBinary wrote for each entry.
			int countresults = reader.ReadInt32();
			while (countresults-- > 0){
				BattleResult v_BattleResult = new BattleResult();
				v_BattleResult = new BattleResult();
				v_BattleResult.ParseFormBinary(reader);
				results.Add(v_BattleResult);
			}
			// time_over is read after the list, so any mismatch in the entry count or entry size
			// lands on this byte.
			time_over = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// The count goes first, then each entry, then the flag, matching the read order.
			writer.Write(results.Count);
			foreach (BattleResult a_BattleResult in results )
			{
				a_BattleResult.ToBinary(writer);
			}
			writer.Write(time_over);
		}
		#endregion
	}
	public class Notify_UnitForward:ISerializerable
	{
		/// <summary>
		/// Body is the Index followed by one PVector2.
		/// </summary>
		public int Index;
		public PVector2 Forward;
		#region constructor
		public Notify_UnitForward()
		{
			Forward = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Index, then a freshly created Forward parsed in place.
			Index = reader.ReadInt32();
			Forward = new PVector2();
			Forward.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			Forward.ToBinary(writer);
		}
		#endregion
	}
	public  class Notify_UnitSetAngle:ISerializerable
	{
		/// <summary>
		/// Body is the Index and three floats, 16 bytes: angle, nowAngle, AngleSpeed.
		/// </summary>
		public int Index;
		/// <summary>
		/// 目标角度
		/// </summary>
		public float angle;
		/// <summary>
		/// 当前角度
		/// </summary>
		public float nowAngle;
		/// <summary>
		/// 角速度
		/// </summary>
		public float AngleSpeed;
		#region constructor
		public Notify_UnitSetAngle()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The three floats are read in the order angle, nowAngle, AngleSpeed; mixing them up
			// still parses but gives each field another field's value.
			Index = reader.ReadInt32();
			angle = reader.ReadSingle();
			nowAngle = reader.ReadSingle();
			AngleSpeed = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Same order as ParseFormBinary.
			writer.Write(Index);
			writer.Write(angle);
			writer.Write(nowAngle);
			writer.Write(AngleSpeed);
		}
		#endregion
	}
	public class Notify_TagIn:ISerializerable
	{
		/// <summary>
		/// There is no Index here; the body starts with TagInIndex and TagOutIndex, then CdTime and
		/// a one-byte Summon flag, 13 bytes.
		/// </summary>
		public int TagInIndex;
		public int TagOutIndex;
		public float CdTime;
		public bool Summon;
		#region constructor
		public Notify_TagIn()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Reads two ints, a float and a bool, in the same order ToBinary writes them.
			TagInIndex = reader.ReadInt32();
			TagOutIndex = reader.ReadInt32();
			CdTime = reader.ReadSingle();
			Summon = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(TagInIndex);
			writer.Write(TagOutIndex);
			writer.Write(CdTime);
			writer.Write(Summon);
		}
		#endregion
	}
	public  class Notify_AllUnitsReady:ISerializerable
	{
		/// <summary>
		/// Body is the single 4-byte startTime float.
		/// </summary>
		public float startTime;
		#region constructor
		public Notify_AllUnitsReady()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			startTime = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(startTime);
		}
		#endregion
	}
	public  class Notify_SyncTime:ISerializerable
	{
		/// <summary>
		/// Body is two floats, TimeNow then RealTime, 8 bytes.
		/// </summary>
		public float TimeNow;
		public float RealTime;
		#region constructor
		public Notify_SyncTime()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// TimeNow is read before RealTime, as written in ToBinary.
			TimeNow = reader.ReadSingle();
			RealTime = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(TimeNow);
			writer.Write(RealTime);
		}
		#endregion
	}
	/// <summary>
	/// 战斗开始
	/// </summary>
	public  class Notify_StartTick:ISerializerable
	{
		/// <summary>
		/// Same two-float layout as Notify_SyncTime, so the bytes alone do not tell the two
		/// messages apart.
		/// </summary>
		public float TimeNow;
		public float RealTime;
		#region constructor
		public Notify_StartTick()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Reads TimeNow then RealTime.
			TimeNow = reader.ReadSingle();
			RealTime = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(TimeNow);
			writer.Write(RealTime);
		}
		#endregion
	}
	public  class Notify_SlowDown:ISerializerable
	{
		/// <summary>
		/// Body is four floats, 16 bytes, in the order scaleTime, delay, timeMainTain, timeFade.
		/// </summary>
		public float scaleTime;
		public float delay;
		public float timeMainTain;
		public float timeFade;
		#region constructor
		public Notify_SlowDown()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The four floats are read in the same order ToBinary writes them.
			scaleTime = reader.ReadSingle();
			delay = reader.ReadSingle();
			timeMainTain = reader.ReadSingle();
			timeFade = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(scaleTime);
			writer.Write(delay);
			writer.Write(timeMainTain);
			writer.Write(timeFade);
		}
		#endregion
	}
	public  class Notify_AllLoadingFinish:ISerializerable
	{
		/// <summary>
		/// Serialized as a 4-byte count and the StartGroup entries, then the 2-byte
		/// totalTimeLength, then the one-byte PreOperateEnabled flag.
		/// </summary>
		public List<StartGroup> Groups;
		/// <summary>
		/// totalTimeLength is an Int16, so it takes 2 bytes on the wire and holds -32768 through
		/// 32767.
		/// </summary>
		public Int16 totalTimeLength;
		public bool PreOperateEnabled;
		#region constructor
		public Notify_AllLoadingFinish()
		{
			Groups = new List<StartGroup>();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The count is the number of StartGroup entries; zero or a negative count reads none.
			int countGroups = reader.ReadInt32();
			while (countGroups-- > 0){
				StartGroup v_StartGroup = new StartGroup();
				v_StartGroup = new StartGroup();
				v_StartGroup.ParseFormBinary(reader);
				Groups.Add(v_StartGroup);
			}
			// ReadInt16 matches the 2-byte Write overload chosen for an Int16 field; widening the
			// field to int without changing this call would leave 2 bytes unread.
			totalTimeLength = reader.ReadInt16();
			PreOperateEnabled = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// The count, the entries, the Int16 and the flag are written in the same order they
			// are read.
			writer.Write(Groups.Count);
			foreach (StartGroup a_StartGroup in Groups )
			{
				a_StartGroup.ToBinary(writer);
			}
			writer.Write(totalTimeLength);
			writer.Write(PreOperateEnabled);
		}
		#endregion
	}
	public  class Notify_ShowNextNode:ISerializerable
	{
		/// <summary>
		/// Ints in the list go out as 4 bytes each after a 4-byte count, then the one-byte nodeIdx;
		/// for UIDs 10 and 20 the body is 4 + 8 + 1 = 13 bytes.
		/// </summary>
		public List<int> monsterUIDs;
		public byte nodeIdx;
		#region constructor
		public Notify_ShowNextNode()
		{
			monsterUIDs = new List<int>();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Reads the number of 4-byte UIDs that follow; zero or negative reads none.
			int countmonsterUIDs = reader.ReadInt32();
			while (countmonsterUIDs-- > 0){
				int v_int32 = 0;
				v_int32 = reader.ReadInt32();
				monsterUIDs.Add(v_int32);
			}
			// nodeIdx is read after the list, so a wrong count shifts it.
			nodeIdx = reader.ReadByte();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// The count is written before the values so the reader knows how many ints to take.
			writer.Write(monsterUIDs.Count);
			foreach (int a_int32 in monsterUIDs )
			{
				writer.Write(a_int32);
			}
			writer.Write(nodeIdx);
		}
		#endregion
	}
	public class Notify_OnBuffAdd:ISerializerable
	{
		/// <summary>
		/// Mixed widths: Index 4, uid 4, typeId 2, lv 1, curStack 1, timeLength 4 and show_icon 1,
		/// 17 bytes in all.
		/// </summary>
		public int Index;
		public int uid;
		public Int16 typeId;
		public byte lv;
		public byte curStack;
		public float timeLength;
		public bool show_icon;
		#region constructor
		public Notify_OnBuffAdd()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Each read call matches its field's width: ReadInt16 for typeId and ReadByte for lv
			// and curStack.
			Index = reader.ReadInt32();
			uid = reader.ReadInt32();
			typeId = reader.ReadInt16();
			lv = reader.ReadByte();
			curStack = reader.ReadByte();
			timeLength = reader.ReadSingle();
			show_icon = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// The Write overload follows each field's type, so typeId goes out as 2 bytes and lv
			// and curStack as 1 byte each.
			writer.Write(Index);
			writer.Write(uid);
			writer.Write(typeId);
			writer.Write(lv);
			writer.Write(curStack);
			writer.Write(timeLength);
			writer.Write(show_icon);
		}
		#endregion
	}
	public class Notify_OnBuffEnd:ISerializerable
	{
		/// <summary>
		/// Two ints: Index then uid, 8 bytes.
		/// </summary>
		public int Index;
		public int uid;
		#region constructor
		public Notify_OnBuffEnd()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			uid = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(uid);
		}
		#endregion
	}
	public class Notify_SetCDRate:ISerializerable
	{
		/// <summary>
		/// Body is the 4-byte Index, a one-byte cdType and a 4-byte rate float, 9 bytes.
		/// </summary>
		public int Index;
		public byte cdType;
		public float rate;
		#region constructor
		public Notify_SetCDRate()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// cdType is a single byte read between the two 4-byte fields.
			Index = reader.ReadInt32();
			cdType = reader.ReadByte();
			rate = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(cdType);
			writer.Write(rate);
		}
		#endregion
	}
	public class Notify_UnitEndCharge:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitEndCharge()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitEndLifeTimer:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index, the same layout as several other single-field messages
		/// here.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitEndLifeTimer()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitChangeHP:ISerializerable
	{
		/// <summary>
		/// Index, three floats and two bools: 4 + 12 + 2 = 18 bytes.
		/// </summary>
		public int Index;
		public float amount;
		public float curValue;
		public float maxValue;
		public bool byBuff;
		public bool isHeal;
		#region constructor
		public Notify_UnitChangeHP()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The two bool flags are one byte each and come after the three floats, byBuff first.
			Index = reader.ReadInt32();
			amount = reader.ReadSingle();
			curValue = reader.ReadSingle();
			maxValue = reader.ReadSingle();
			byBuff = reader.ReadBoolean();
			isHeal = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			// Same order as ParseFormBinary: Index, amount, curValue, maxValue, byBuff, isHeal.
			writer.Write(Index);
			writer.Write(amount);
			writer.Write(curValue);
			writer.Write(maxValue);
			writer.Write(byBuff);
			writer.Write(isHeal);
		}
		#endregion
	}
	public  class Notify_Die:ISerializerable
	{
		/// <summary>
		/// Body is the Index and a one-byte for_finish flag, 5 bytes.
		/// </summary>
		public int Index;
		public bool for_finish;
		#region constructor
		public Notify_Die()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			for_finish = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(for_finish);
		}
		#endregion
	}
	public  class Notify_UnitChangeSkillEnergy:ISerializerable
	{
		/// <summary>
		/// amount, curValue and max are single bytes, so each holds only 0 through 255; the body is
		/// 7 bytes.
		/// </summary>
		public int Index;
		public byte amount;
		public byte curValue;
		public byte max;
		#region constructor
		public Notify_UnitChangeSkillEnergy()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// One int, then three bytes, in the order amount, curValue, max.
			Index = reader.ReadInt32();
			amount = reader.ReadByte();
			curValue = reader.ReadByte();
			max = reader.ReadByte();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(amount);
			writer.Write(curValue);
			writer.Write(max);
		}
		#endregion
	}
	public  class Notify_UnitUpdateShield:ISerializerable
	{
		/// <summary>
		/// Index and the 4-byte curRate float, 8 bytes.
		/// </summary>
		public int Index;
		public float curRate;
		#region constructor
		public Notify_UnitUpdateShield()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			curRate = reader.ReadSingle();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(curRate);
		}
		#endregion
	}
	public  class Notify_UnitStartGhost:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitStartGhost()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitEndGhost:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitEndGhost()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitStopMotion:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitStopMotion()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitResumeMotion:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitResumeMotion()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitChangeSheep:ISerializerable
	{
		/// <summary>
		/// Body is only the 4-byte Index.
		/// </summary>
		public int Index;
		#region constructor
		public Notify_UnitChangeSheep()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
		}
		#endregion
	}
	public  class Notify_UnitSetPosition:ISerializerable
	{
		public int Index;
		/// <summary>
		/// Unlike most other messages here this one carries a PVector3, so its size follows
		/// PVector3's layout.
		/// </summary>
		public PVector3 Position;
		#region constructor
		public Notify_UnitSetPosition()
		{
			Position = new PVector3();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// Index, then a freshly created Position parsed in place.
			Index = reader.ReadInt32();
			Position = new PVector3();
			Position.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			Position.ToBinary(writer);
		}
		#endregion
	}
	public  class Notify_ShowTopic:ISerializerable
	{
		/// <summary>
		/// TopicIndex is a string sent as a 4-byte UTF-8 byte count followed by the bytes, sitting
		/// between the 4-byte Index and the 4-byte ShowType.
		/// </summary>
		public int Index;
		public string TopicIndex;
		public int ShowType;
		#region constructor
		public Notify_ShowTopic()
		{
			// Starts as an empty string so a new instance writes a zero length prefix.
			TopicIndex = string.Empty;
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			Index = reader.ReadInt32();
			{
			// The prefix counts UTF-8 bytes, not characters: a topic made of one Chinese character
			// takes 3 bytes and is sent with length 3.
			int strLen = reader.ReadInt32();
			// A negative length cannot describe a byte count, so it is rejected before any read.
			if (strLen < 0)
				throw new InvalidDataException("Negative string length: " + strLen);
			// On a seekable stream, a length larger than the bytes left is rejected before
			// ReadBytes is asked to allocate a buffer of that size.
			if (reader.BaseStream.CanSeek && strLen > reader.BaseStream.Length - reader.BaseStream.Position)
				throw new EndOfStreamException();
			// ReadBytes can return fewer bytes than asked when the stream ends early, and
			// GetString then decodes only what was returned.
			TopicIndex = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(strLen));
			}
			// ShowType follows the string bytes, so a wrong length prefix shifts where this int is
			// read from.
			ShowType = reader.ReadInt32();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			{
			// A null TopicIndex is written as an empty string, so it parses back as "" rather than
			// null.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(TopicIndex == null?string.Empty:TopicIndex);
			// The byte array's length, not the string's character count, is written as the prefix,
			// matching what ParseFormBinary reads.
			writer.Write(bytes.Length);
			writer.Write(bytes);
			}
			// ShowType is written last, after the string bytes.
			writer.Write(ShowType);
		}
		#endregion
	}
	public  class Notify_StartFreeMove:ISerializerable
	{
		public int Index;
		/// <summary>
		/// Layout is Index, the spdFreeMove and timeLength floats, then position.
		/// </summary>
		public float spdFreeMove;
		public float timeLength;
		public PVector2 position;
		#region constructor
		public Notify_StartFreeMove()
		{
			position = new PVector2();
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// The two floats are read before the vector, in the order ToBinary writes them.
			Index = reader.ReadInt32();
			spdFreeMove = reader.ReadSingle();
			timeLength = reader.ReadSingle();
			position = new PVector2();
			position.ParseFormBinary(reader);
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(spdFreeMove);
			writer.Write(timeLength);
			position.ToBinary(writer);
		}
		#endregion
	}
	public  class Notify_ShowMesh:ISerializerable
	{
		/// <summary>
		/// Body is the Index and a one-byte enable flag, 5 bytes.
		/// </summary>
		public int Index;
		public bool enable;
		#region constructor
		public Notify_ShowMesh()
		{
		}
		#endregion

		#region function
		/// <summary>
		/// 从数据中解析	
		/// </summary>
		/// <param name="reader"></param>
		public void ParseFormBinary(BinaryReader reader)
		{
			// ReadBoolean takes one byte, matching the one-byte bool that Write emits.
			Index = reader.ReadInt32();
			enable = reader.ReadBoolean();
		}
		/// <summary>
		/// 写到Writer
		/// </summary>
		/// <param name="writer"></param>
		public void ToBinary(BinaryWriter writer)
		{
			writer.Write(Index);
			writer.Write(enable);
		}
		#endregion
	}
}
#endregion

namespace Proto
{
	/// <summary>
	/// Sealed static helpers for checking a peer's protocol version and formatting the GameVersion
	/// members as text.
	/// </summary>
	public  sealed class ProtoTool
	{
		/// <summary>
		/// Returns the same hard-coded number on every call.
		/// </summary>
		public static int GetVersion()
		{
			int clientVersion = 10009;
			return clientVersion;
		}
		 public static bool CompareVersion(int version)
		{
			// Only an exact match with GetVersion passes; any other value, higher or lower,
			// returns false.
			return version == GetVersion();
		}
		public static string VersionString()
		{
			// Joins GameVersion.Master, Major and Develop with dots; if they were 1, 2 and 3 the
			// result would be "1.2.3".
			return string.Format("{0}.{1}.{2}",GameVersion.Master,GameVersion.Major,GameVersion.Develop);
		}
	}
	///<summary>
	///消息处理标签
	///</summary>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=true)]
	public class MessageHandleAttribute:System.Attribute
	{
		/// <summary>
		/// The attribute may only be placed on classes, and AllowMultiple lets one class carry
		/// several of these, each with its own Type and HandleID.
		/// </summary>
		public MessageHandleAttribute(System.Type type,int handleId)
		{
			Type = type;
			HandleID = handleId;
		}
		/// <summary>
		/// Both properties have public setters, so values given to the constructor can be changed
		/// later through the attribute instance.
		/// </summary>
		public System.Type Type
		{
			get;
			set;
		}
		public int HandleID
		{
			get;
			set;
		}
	}
}

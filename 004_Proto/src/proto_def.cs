/*
 * Defines records that write themselves to a compact binary layout with a BinaryWriter and read
 * the same layout back with a BinaryReader. Each ToBinary writes fields in a fixed order, and the
 * matching ParseFormBinary reads them in that same order. The two methods of a type must therefore
 * change together, or every later field shifts. Nested records such as vectors, rooms and events
 * are written inline by their own ToBinary. Lists go out as a 32-bit count followed by the
 * elements, and strings as a 32-bit byte length followed by UTF-8 bytes. No type tag or total
 * length is written, so the receiver must already know which type to parse.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Proto{
/// <summary>
/// Three floats, 12 bytes on the wire, in x, y, z order. As a struct it is copied on assignment, so
/// the classes below parse straight into their own fields rather than into a copy.
/// </summary>
public struct PVector3:ISerializerable{
	public float x;
	public float y;
	public float z;

	/// <summary>
	/// Reads exactly 12 bytes. If fewer remain, BinaryReader throws EndOfStreamException, and any
	/// component read before the failure has already been overwritten.
	/// </summary>
	public void ParseFormBinary( BinaryReader reader)
	{
		this.x = reader.ReadSingle();
		this.y = reader.ReadSingle();
		this.z = reader.ReadSingle();
	}
	/// <summary>
	/// BinaryWriter stores each float as four little-endian bytes, which is the encoding ReadSingle
	/// expects.
	/// </summary>
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.x);
		writer.Write(this.y);
		writer.Write(this.z);
	}
}
/// <summary>
/// Two floats, 8 bytes on the wire, in x, y order.
/// </summary>
public struct PVector2:ISerializerable{
	public float x;
	public float y;

	public void ParseFormBinary( BinaryReader reader)
	{
		this.x = reader.ReadSingle();
		this.y = reader.ReadSingle();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.x);
		writer.Write(this.y);
	}
}
/// <summary>
/// Four floats, 16 bytes on the wire, in x, y, z, w order.
/// </summary>
public struct PVector4:ISerializerable{
	public float x;
	public float y;
	public float z;
	public float w;

	public void ParseFormBinary( BinaryReader reader)
	{
		this.x = reader.ReadSingle();
		this.y = reader.ReadSingle();
		this.z = reader.ReadSingle();
		this.w = reader.ReadSingle();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.x);
		writer.Write(this.y);
		writer.Write(this.z);
		writer.Write(this.w);
	}
}
/// <summary>
/// Fixed 57 bytes on the wire: 4 + 4 for the two ints, 12 for position, 4 + 4 for the two enums, 1
/// for the flag, 4 + 4 + 4 for zone, timer and round, 12 for pos_cancel and 4 for force_enemy_id.
/// FieldMapData relies on each event consuming exactly these bytes.
/// </summary>
public class FieldEvent:ISerializerable{
	public int index;
	public int awake_event;
	public PVector3 position;
	public EventType eventType;
	public EnemyType enemyType;
	public bool die_for_finish;
	public int zone;
	public float timer;
	public int round;
	public PVector3 pos_cancel;
	public int force_enemy_id;
	public FieldEvent()
	{
		this.position = new PVector3();
		this.pos_cancel = new PVector3();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.index = reader.ReadInt32();
		this.awake_event = reader.ReadInt32();
		// position is a field, not a property, so calling ParseFormBinary on it fills the stored
		// struct in place. If it were a property, the call would fill a temporary copy and leave
		// the field at zero.
		this.position = new PVector3();
		this.position.ParseFormBinary(reader);
		// Enum values are read as raw 32-bit integers and cast without a range check, so a number
		// with no named member is still stored.
		this.eventType = (EventType)reader.ReadInt32();
		this.enemyType = (EnemyType)reader.ReadInt32();
		// ReadBoolean consumes one byte and treats any nonzero byte as true. Writing a bool emits
		// one byte, 0 or 1.
		this.die_for_finish = reader.ReadBoolean();
		this.zone = reader.ReadInt32();
		this.timer = reader.ReadSingle();
		this.round = reader.ReadInt32();
		this.pos_cancel = new PVector3();
		this.pos_cancel.ParseFormBinary(reader);
		this.force_enemy_id = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.index);
		writer.Write(this.awake_event);
		this.position.ToBinary(writer);
		// Casting to int fixes the enum's width on the wire at four bytes, matching the ReadInt32
		// in ParseFormBinary.
		writer.Write((int)this.eventType);
		writer.Write((int)this.enemyType);
		writer.Write(this.die_for_finish);
		writer.Write(this.zone);
		writer.Write(this.timer);
		writer.Write(this.round);
		this.pos_cancel.ToBinary(writer);
		writer.Write(this.force_enemy_id);
	}
}
/// <summary>
/// Sections follow in this order: vertices, roads, normals, idx_zone, events, sizeX, sizeY,
/// read_ref, then three floats. With every list empty, the record is 44 bytes: five counts (20),
/// two sizes (8), the read_ref count (4) and three floats (12).
/// </summary>
public class FieldMapData:ISerializerable{
	public List<PVector3> vertices;
	public List<PVector2> roads;
	public List<PVector3> normals;
	public List<int> idx_zone;
	public List<FieldEvent> events;
	public int sizeX;
	public int sizeY;
	public List<int> read_ref;
	public float PART_IV;
	public float PART_TV;
	public float PART_V;
	public FieldMapData()
	{
		this.vertices = new List<PVector3>();
		this.roads = new List<PVector2>();
		this.normals = new List<PVector3>();
		this.idx_zone = new List<int>();
		this.events = new List<FieldEvent>();
		this.read_ref = new List<int>();
	}

	/// <summary>
	/// Parsing appends to the lists the constructor created and never clears them. An instance
	/// parsed twice therefore holds both payloads, so parse into a fresh FieldMapData.
	/// </summary>
	public void ParseFormBinary( BinaryReader reader)
	{
		// Each count is a signed 32-bit value. The post-decrement loop runs count times: for 3 it
		// tests 3, 2 and 1 as true and stops at 0. Zero or a negative count runs no iterations. A
		// count larger than the remaining data makes the reader throw EndOfStreamException partway
		// through the list.
		int vertices_count = reader.ReadInt32();
		while (vertices_count-- > 0){PVector3 vertices_value;
			vertices_value = default(PVector3);
			vertices_value = new PVector3();
			// The struct is filled in the local, and Add stores a copy, so reusing the local on
			// the next pass does not disturb stored entries.
			vertices_value.ParseFormBinary(reader);
			this.vertices.Add(vertices_value);}
		int roads_count = reader.ReadInt32();
		while (roads_count-- > 0){PVector2 roads_value;
			roads_value = default(PVector2);
			roads_value = new PVector2();
			roads_value.ParseFormBinary(reader);
			this.roads.Add(roads_value);}
		int normals_count = reader.ReadInt32();
		while (normals_count-- > 0){PVector3 normals_value;
			normals_value = default(PVector3);
			normals_value = new PVector3();
			normals_value.ParseFormBinary(reader);
			this.normals.Add(normals_value);}
		int idx_zone_count = reader.ReadInt32();
		while (idx_zone_count-- > 0){int idx_zone_value = 0;
			idx_zone_value = reader.ReadInt32();
			this.idx_zone.Add(idx_zone_value);}
		int events_count = reader.ReadInt32();
		while (events_count-- > 0){FieldEvent events_value;
			events_value = new FieldEvent();
			events_value = new FieldEvent();
			events_value.ParseFormBinary(reader);
			this.events.Add(events_value);}
		// sizeX and sizeY are only reached after all events are consumed, so their position
		// depends on every event reading exactly 57 bytes.
		this.sizeX = reader.ReadInt32();
		this.sizeY = reader.ReadInt32();
		int read_ref_count = reader.ReadInt32();
		while (read_ref_count-- > 0){int read_ref_value = 0;
			read_ref_value = reader.ReadInt32();
			this.read_ref.Add(read_ref_value);}
		this.PART_IV = reader.ReadSingle();
		this.PART_TV = reader.ReadSingle();
		this.PART_V = reader.ReadSingle();
	}
	/// <summary>
	/// Mirrors ParseFormBinary section by section. For example, three vertices contribute 4 + 3 *
	/// 12 = 40 bytes before the roads count.
	/// </summary>
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.vertices.Count);
		foreach(var vertices_kv in this.vertices)
		{
			// foreach yields a copy of each struct. ToBinary only reads fields, so the copy writes
			// the same bytes as the stored element.
			vertices_kv.ToBinary(writer);
		}
		writer.Write(this.roads.Count);
		foreach(var roads_kv in this.roads)
		{
			roads_kv.ToBinary(writer);
		}
		writer.Write(this.normals.Count);
		foreach(var normals_kv in this.normals)
		{
			normals_kv.ToBinary(writer);
		}
		writer.Write(this.idx_zone.Count);
		foreach(var idx_zone_kv in this.idx_zone)
		{
			writer.Write(idx_zone_kv);
		}
		writer.Write(this.events.Count);
		foreach(var events_kv in this.events)
		{
			events_kv.ToBinary(writer);
		}
		writer.Write(this.sizeX);
		writer.Write(this.sizeY);
		writer.Write(this.read_ref.Count);
		foreach(var read_ref_kv in this.read_ref)
		{
			writer.Write(read_ref_kv);
		}
		writer.Write(this.PART_IV);
		writer.Write(this.PART_TV);
		writer.Write(this.PART_V);
	}
}
/// <summary>
/// Variable length: 12 bytes for the three ints, 4 for the count, then 8 per user id, so two users
/// make 32 bytes. NowPlayer is sent as stored and is not derived from Users.Count, so the two
/// values can differ.
/// </summary>
public class MapRoom:ISerializerable{
	public int RoomID;
	public int MaxPlayer;
	public int NowPlayer;
	public List<long> Users;
	public MapRoom()
	{
		this.Users = new List<long>();
	}

	/// <summary>
	/// Ids are appended after any already in Users, so parse into a fresh MapRoom.
	/// </summary>
	public void ParseFormBinary( BinaryReader reader)
	{
		this.RoomID = reader.ReadInt32();
		this.MaxPlayer = reader.ReadInt32();
		this.NowPlayer = reader.ReadInt32();
		int Users_count = reader.ReadInt32();
		while (Users_count-- > 0){long Users_value = 0;
			Users_value = reader.ReadInt64();
			this.Users.Add(Users_value);}
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.RoomID);
		writer.Write(this.MaxPlayer);
		writer.Write(this.NowPlayer);
		writer.Write(this.Users.Count);
		foreach(var Users_kv in this.Users)
		{
			writer.Write(Users_kv);
		}
	}
}
}namespace Proto{
/// <summary>
/// Fixed 19 bytes: three ints (12), five bytes (5) and one short (2), interleaved in declaration
/// order.
/// </summary>
public class PHitInfo:ISerializerable{
	public int hit_chunk;
	public int skillID;
	public byte hit_data_slow;
	public byte hit_data_quake;
	public byte hit_data_eff;
	public int attacker_index;
	public byte attacker_energy;
	public byte attacker_hpRate;
	public short attacker_changeHP;
	public PHitInfo()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.hit_chunk = reader.ReadInt32();
		this.skillID = reader.ReadInt32();
		// Byte fields carry 0 to 255 only. ReadByte returns the unsigned value with no sign
		// extension.
		this.hit_data_slow = reader.ReadByte();
		this.hit_data_quake = reader.ReadByte();
		this.hit_data_eff = reader.ReadByte();
		this.attacker_index = reader.ReadInt32();
		this.attacker_energy = reader.ReadByte();
		this.attacker_hpRate = reader.ReadByte();
		// A signed 16-bit value, range -32768 to 32767, sent as two little-endian bytes.
		this.attacker_changeHP = reader.ReadInt16();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.hit_chunk);
		writer.Write(this.skillID);
		writer.Write(this.hit_data_slow);
		writer.Write(this.hit_data_quake);
		writer.Write(this.hit_data_eff);
		writer.Write(this.attacker_index);
		writer.Write(this.attacker_energy);
		writer.Write(this.attacker_hpRate);
		writer.Write(this.attacker_changeHP);
	}
}
}namespace Proto{
/// <summary>
/// Mixes fixed fields, three counted lists with different element widths and one length-prefixed
/// string. The total size depends on all three counts and on the string's byte length.
/// </summary>
public class PPainer:ISerializerable{
	public int dmg;
	public byte energy;
	public List<byte> hit_dir;
	public List<short> hit_pos;
	public byte hp_rate;
	public byte jump;
	public short option;
	public string uidNetChar;
	public int unitIndex;
	public List<short> unit_pos;
	public byte hit_push;
	public short change_hp;
	public short idBuff;
	public short idSkill;
	public byte skill_lv;
	public byte grade;
	public PPainer()
	{
		this.hit_dir = new List<byte>();
		this.hit_pos = new List<short>();
		this.uidNetChar = string.Empty;
		this.unit_pos = new List<short>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.dmg = reader.ReadInt32();
		this.energy = reader.ReadByte();
		// One byte per element, so a count of 4 takes 4 + 4 = 8 bytes.
		int hit_dir_count = reader.ReadInt32();
		while (hit_dir_count-- > 0){byte hit_dir_value = reader.ReadByte();
			this.hit_dir.Add(hit_dir_value);}
		// Elements are 16-bit, so a count of 3 takes 4 + 6 = 10 bytes.
		int hit_pos_count = reader.ReadInt32();
		while (hit_pos_count-- > 0){short hit_pos_value = 0;
			hit_pos_value = reader.ReadInt16();
			this.hit_pos.Add(hit_pos_value);}
		this.hp_rate = reader.ReadByte();
		this.jump = reader.ReadByte();
		this.option = reader.ReadInt16();
		// The inner ReadInt32 runs first and supplies the byte length to ReadBytes. A negative
		// length makes ReadBytes throw ArgumentOutOfRangeException. A length past the end of the
		// stream returns only the bytes left, so the string decodes from a shorter array and the
		// next read fails.
		this.uidNetChar = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		this.unitIndex = reader.ReadInt32();
		int unit_pos_count = reader.ReadInt32();
		while (unit_pos_count-- > 0){short unit_pos_value = 0;
			unit_pos_value = reader.ReadInt16();
			this.unit_pos.Add(unit_pos_value);}
		this.hit_push = reader.ReadByte();
		this.change_hp = reader.ReadInt16();
		this.idBuff = reader.ReadInt16();
		this.idSkill = reader.ReadInt16();
		this.skill_lv = reader.ReadByte();
		this.grade = reader.ReadByte();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.dmg);
		writer.Write(this.energy);
		writer.Write(this.hit_dir.Count);
		foreach(var hit_dir_kv in this.hit_dir)
		{
			writer.Write(hit_dir_kv);
		}
		writer.Write(this.hit_pos.Count);
		foreach(var hit_pos_kv in this.hit_pos)
		{
			writer.Write(hit_pos_kv);
		}
		writer.Write(this.hp_rate);
		writer.Write(this.jump);
		writer.Write(this.option);
		// This writes an explicit four-byte length rather than calling BinaryWriter.Write(string),
		// whose variable-length prefix ParseFormBinary would not match. The length is the UTF-8
		// byte count: "ab" writes 2 then two bytes, and the single character "é" also writes 2
		// then two bytes. A null string goes out as length 0, so it comes back as an empty string.
		byte[] uidNetChar_bytes = System.Text.Encoding.UTF8.GetBytes(this.uidNetChar == null ? string.Empty : this.uidNetChar);
		writer.Write(uidNetChar_bytes.Length);
		writer.Write(uidNetChar_bytes);
		writer.Write(this.unitIndex);
		writer.Write(this.unit_pos.Count);
		foreach(var unit_pos_kv in this.unit_pos)
		{
			writer.Write(unit_pos_kv);
		}
		writer.Write(this.hit_push);
		writer.Write(this.change_hp);
		writer.Write(this.idBuff);
		writer.Write(this.idSkill);
		writer.Write(this.skill_lv);
		writer.Write(this.grade);
	}
}
}namespace Proto{
/// <summary>
/// Size is 27 + n bytes for n skill levels. The fixed part is exp 4, id 2, fight value 4, count 4,
/// speed 4, grade 1 and the two equip ints 8, so five levels give 32 bytes.
/// </summary>
public class PUnitInfo:ISerializerable{
	public int m_nUnitExp;
	public short m_sUnitID;
	public int FightValue;
	public List<byte> m_listSkillLv;
	public float speed;
	public byte m_byUnitGrade;
	public int PersonalEquipId;
	public int PersonalEquipScore;
	public PUnitInfo()
	{
		this.m_listSkillLv = new List<byte>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.m_nUnitExp = reader.ReadInt32();
		// The unit id is 16-bit on the wire, so only values from -32768 to 32767 survive a round
		// trip.
		this.m_sUnitID = reader.ReadInt16();
		this.FightValue = reader.ReadInt32();
		int m_listSkillLv_count = reader.ReadInt32();
		while (m_listSkillLv_count-- > 0){byte m_listSkillLv_value = reader.ReadByte();
			this.m_listSkillLv.Add(m_listSkillLv_value);}
		this.speed = reader.ReadSingle();
		this.m_byUnitGrade = reader.ReadByte();
		this.PersonalEquipId = reader.ReadInt32();
		this.PersonalEquipScore = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.m_nUnitExp);
		writer.Write(this.m_sUnitID);
		writer.Write(this.FightValue);
		writer.Write(this.m_listSkillLv.Count);
		foreach(var m_listSkillLv_kv in this.m_listSkillLv)
		{
			writer.Write(m_listSkillLv_kv);
		}
		writer.Write(this.speed);
		writer.Write(this.m_byUnitGrade);
		writer.Write(this.PersonalEquipId);
		writer.Write(this.PersonalEquipScore);
	}
}
}namespace Proto{
/// <summary>
/// AccountID comes first (8 bytes), then the counted Group list, then two length-prefixed strings.
/// </summary>
public class StartGroup:ISerializerable{
	public long AccountID;
	public List<int> Group;
	public string NickName;
	public string BloodLeagueName;
	public StartGroup()
	{
		this.Group = new List<int>();
		this.NickName = string.Empty;
		this.BloodLeagueName = string.Empty;
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.AccountID = reader.ReadInt64();
		int Group_count = reader.ReadInt32();
		while (Group_count-- > 0){int Group_value = 0;
			Group_value = reader.ReadInt32();
			this.Group.Add(Group_value);}
		// Each string consumes its own length prefix just before its bytes. NickName must be read
		// before BloodLeagueName, matching ToBinary, or the two names swap.
		this.NickName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		this.BloodLeagueName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.AccountID);
		writer.Write(this.Group.Count);
		foreach(var Group_kv in this.Group)
		{
			writer.Write(Group_kv);
		}
		byte[] NickName_bytes = System.Text.Encoding.UTF8.GetBytes(this.NickName == null ? string.Empty : this.NickName);
		writer.Write(NickName_bytes.Length);
		writer.Write(NickName_bytes);
		byte[] BloodLeagueName_bytes = System.Text.Encoding.UTF8.GetBytes(this.BloodLeagueName == null ? string.Empty : this.BloodLeagueName);
		writer.Write(BloodLeagueName_bytes.Length);
		writer.Write(BloodLeagueName_bytes);
	}
}
}namespace Proto{
/// <summary>
/// 10 fixed bytes, then a count and 4 bytes per cooldown entry, so three entries make 10 + 4 + 12 =
/// 26 bytes.
/// </summary>
public class UnitBaseData:ISerializerable{
	public int hpMax;
	public int hp;
	public byte skillEnergyMax;
	public byte skillEnergy;
	public List<float> cool_start_time;
	public UnitBaseData()
	{
		this.cool_start_time = new List<float>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.hpMax = reader.ReadInt32();
		this.hp = reader.ReadInt32();
		// Energy values travel as single bytes (0 to 255), while hp values use full ints. Neither
		// method checks hp against hpMax or skillEnergy against skillEnergyMax.
		this.skillEnergyMax = reader.ReadByte();
		this.skillEnergy = reader.ReadByte();
		int cool_start_time_count = reader.ReadInt32();
		while (cool_start_time_count-- > 0){float cool_start_time_value = 0;
			cool_start_time_value = reader.ReadSingle();
			this.cool_start_time.Add(cool_start_time_value);}
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.hpMax);
		writer.Write(this.hp);
		writer.Write(this.skillEnergyMax);
		writer.Write(this.skillEnergy);
		writer.Write(this.cool_start_time.Count);
		foreach(var cool_start_time_kv in this.cool_start_time)
		{
			writer.Write(cool_start_time_kv);
		}
	}
}
}namespace Proto{
/// <summary>
/// Two bytes, camp then result.
/// </summary>
public class BattleResult:ISerializerable{
	public byte camp;
	public byte result;
	public BattleResult()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.camp = reader.ReadByte();
		this.result = reader.ReadByte();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.camp);
		writer.Write(this.result);
	}
}
}namespace Proto{
/// <summary>
/// An 8-byte UserID, the length-prefixed SessionKey, then HeroID and version. An empty key takes
/// only its 4-byte zero length, so the smallest message is 20 bytes.
/// </summary>
public class C2M_Login:ISerializerable{
	public long UserID;
	public string SessionKey;
	public int HeroID;
	public int version;
	public C2M_Login()
	{
		this.SessionKey = string.Empty;
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.UserID = reader.ReadInt64();
		this.SessionKey = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		this.HeroID = reader.ReadInt32();
		this.version = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.UserID);
		byte[] SessionKey_bytes = System.Text.Encoding.UTF8.GetBytes(this.SessionKey == null ? string.Empty : this.SessionKey);
		writer.Write(SessionKey_bytes.Length);
		writer.Write(SessionKey_bytes);
		writer.Write(this.HeroID);
		writer.Write(this.version);
	}
}
}namespace Proto{
/// <summary>
/// 8 bytes: the code as an int, then SimulaterIndex.
/// </summary>
public class M2C_Login:ISerializerable{
	public ErrorCode Code;
	public int SimulaterIndex;
	public M2C_Login()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
		this.SimulaterIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
		writer.Write(this.SimulaterIndex);
	}
}
}namespace Proto{
/// <summary>
/// Carries no fields. Both methods do nothing, so the body is zero bytes.
/// </summary>
public class C2M_GetMapRoom:ISerializerable{
	public C2M_GetMapRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
	}
}
}namespace Proto{
/// <summary>
/// The code comes first, then the room count, then each MapRoom inline. Rooms vary in size and no
/// offsets are written, so they can only be parsed one after another.
/// </summary>
public class M2C_GetMapRoom:ISerializerable{
	public ErrorCode Code;
	public List<MapRoom> Rooms;
	public M2C_GetMapRoom()
	{
		this.Rooms = new List<MapRoom>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
		int Rooms_count = reader.ReadInt32();
		while (Rooms_count-- > 0){MapRoom Rooms_value;
			Rooms_value = new MapRoom();
			Rooms_value = new MapRoom();
			Rooms_value.ParseFormBinary(reader);
			this.Rooms.Add(Rooms_value);}
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
		writer.Write(this.Rooms.Count);
		foreach(var Rooms_kv in this.Rooms)
		{
			Rooms_kv.ToBinary(writer);
		}
	}
}
}namespace Proto{
/// <summary>
/// Carries no fields, so the body is zero bytes.
/// </summary>
public class C2M_CreateRoom:ISerializerable{
	public C2M_CreateRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
	}
}
}namespace Proto{
/// <summary>
/// The constructor creates Room, so ToBinary on a fresh instance writes an empty 16-byte room
/// instead of dereferencing null.
/// </summary>
public class M2C_CreateRoom:ISerializerable{
	public ErrorCode Code;
	public MapRoom Room;
	public M2C_CreateRoom()
	{
		this.Room = new MapRoom();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
		// Parsing replaces Room with a new instance before reading, so user ids from an earlier
		// parse are not carried over.
		this.Room = new MapRoom();
		this.Room.ParseFormBinary(reader);
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
		this.Room.ToBinary(writer);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the map index.
/// </summary>
public class C2M_JoinMap:ISerializerable{
	public int MapIndex;
	public C2M_JoinMap()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.MapIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.MapIndex);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the error code only.
/// </summary>
public class M2C_JoinMap:ISerializerable{
	public ErrorCode Code;
	public M2C_JoinMap()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the room index.
/// </summary>
public class C2M_StartRoom:ISerializerable{
	public int RoomIndex;
	public C2M_StartRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.RoomIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.RoomIndex);
	}
}
}namespace Proto{
/// <summary>
/// Same 8-byte layout as M2C_Login: code, then SimulaterIndex.
/// </summary>
public class M2C_StartRoom:ISerializerable{
	public ErrorCode Code;
	public int SimulaterIndex;
	public M2C_StartRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
		this.SimulaterIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
		writer.Write(this.SimulaterIndex);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: SimulaterIndex alone, with no code. The bytes match C2M_StartRoom's layout, so only the
/// type chosen by the receiver tells them apart.
/// </summary>
public class Task_M2C_StartRoom:ISerializerable{
	public int SimulaterIndex;
	public Task_M2C_StartRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.SimulaterIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.SimulaterIndex);
	}
}
}namespace Proto{
/// <summary>
/// 8 bytes: the account id as a 64-bit integer.
/// </summary>
public class C2M_GetAllRoom:ISerializerable{
	public long AccountID;
	public C2M_GetAllRoom()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.AccountID = reader.ReadInt64();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.AccountID);
	}
}
}namespace Proto{
/// <summary>
/// Unlike M2C_GetMapRoom, the list precedes the code, so the count and indices are read before the
/// code. Two indices make 4 + 8 + 4 = 16 bytes.
/// </summary>
public class M2C_GetAllRoom:ISerializerable{
	public List<int> SimulaterIndexs;
	public ErrorCode Code;
	public M2C_GetAllRoom()
	{
		this.SimulaterIndexs = new List<int>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		int SimulaterIndexs_count = reader.ReadInt32();
		while (SimulaterIndexs_count-- > 0){int SimulaterIndexs_value = 0;
			SimulaterIndexs_value = reader.ReadInt32();
			this.SimulaterIndexs.Add(SimulaterIndexs_value);}
		this.Code = (ErrorCode)reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.SimulaterIndexs.Count);
		foreach(var SimulaterIndexs_kv in this.SimulaterIndexs)
		{
			writer.Write(SimulaterIndexs_kv);
		}
		writer.Write((int)this.Code);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the index.
/// </summary>
public class C2M_ViewSimulater:ISerializerable{
	public int Index;
	public C2M_ViewSimulater()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Index = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Index);
	}
}
}namespace Proto{
/// <summary>
/// The id list precedes the code, and each id takes 8 bytes. Three ids make 4 + 24 + 4 = 32 bytes.
/// </summary>
public class M2C_ViewSimulater:ISerializerable{
	public List<long> UserID;
	public ErrorCode Code;
	public M2C_ViewSimulater()
	{
		this.UserID = new List<long>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		int UserID_count = reader.ReadInt32();
		while (UserID_count-- > 0){long UserID_value = 0;
			UserID_value = reader.ReadInt64();
			this.UserID.Add(UserID_value);}
		this.Code = (ErrorCode)reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.UserID.Count);
		foreach(var UserID_kv in this.UserID)
		{
			writer.Write(UserID_kv);
		}
		writer.Write((int)this.Code);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the battle index.
/// </summary>
public class C2M_IsSceneReady:ISerializerable{
	public int BattleIndex;
	public C2M_IsSceneReady()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.BattleIndex = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.BattleIndex);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the error code only.
/// </summary>
public class M2C_IsSceneReady:ISerializerable{
	public ErrorCode Code;
	public M2C_IsSceneReady()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
	}
}
}namespace Proto{
/// <summary>
/// One length-prefixed UTF-8 string. A null FileName is sent as length 0.
/// </summary>
public class C2M_GetRecordData:ISerializerable{
	public string FileName;
	public C2M_GetRecordData()
	{
		this.FileName = string.Empty;
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.FileName = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		byte[] FileName_bytes = System.Text.Encoding.UTF8.GetBytes(this.FileName == null ? string.Empty : this.FileName);
		writer.Write(FileName_bytes.Length);
		writer.Write(FileName_bytes);
	}
}
}namespace Proto{
/// <summary>
/// The payload goes out as a count followed by one byte per iteration, so a 1000-byte record
/// occupies 1004 bytes on the wire.
/// </summary>
public class M2C_GetRecordData:ISerializerable{
	public List<byte> Data;
	public M2C_GetRecordData()
	{
		this.Data = new List<byte>();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		int Data_count = reader.ReadInt32();
		while (Data_count-- > 0){byte Data_value = reader.ReadByte();
			this.Data.Add(Data_value);}
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Data.Count);
		foreach(var Data_kv in this.Data)
		{
			writer.Write(Data_kv);
		}
	}
}
}namespace Proto{
/// <summary>
/// Two length-prefixed strings separated by SimulaterIndex, with 8 bytes of AccountID before them
/// and 4 bytes of version after.
/// </summary>
public class C2M_BeginRoomLogin:ISerializerable{
	public long AccountID;
	public string SessionKey;
	public int SimulaterIndex;
	public string UserKey;
	public int version;
	public C2M_BeginRoomLogin()
	{
		this.SessionKey = string.Empty;
		this.UserKey = string.Empty;
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.AccountID = reader.ReadInt64();
		// SessionKey, SimulaterIndex and UserKey must be read in exactly this order. Each string's
		// length prefix sits directly before its bytes, so any reordering misreads every later
		// field.
		this.SessionKey = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		this.SimulaterIndex = reader.ReadInt32();
		this.UserKey = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		this.version = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.AccountID);
		byte[] SessionKey_bytes = System.Text.Encoding.UTF8.GetBytes(this.SessionKey == null ? string.Empty : this.SessionKey);
		writer.Write(SessionKey_bytes.Length);
		writer.Write(SessionKey_bytes);
		writer.Write(this.SimulaterIndex);
		byte[] UserKey_bytes = System.Text.Encoding.UTF8.GetBytes(this.UserKey == null ? string.Empty : this.UserKey);
		writer.Write(UserKey_bytes.Length);
		writer.Write(UserKey_bytes);
		writer.Write(this.version);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the error code only.
/// </summary>
public class M2C_BeginRoomLogin:ISerializerable{
	public ErrorCode Code;
	public M2C_BeginRoomLogin()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Code = (ErrorCode)reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write((int)this.Code);
	}
}
}namespace Proto{
/// <summary>
/// 29 bytes: UnitIndex 4, operation byte 1, then Dir and Position at 12 each.
/// </summary>
public class Action_PlayerOperation:ISerializerable{
	public int UnitIndex;
	public byte PlayerOperation;
	public PVector3 Dir;
	public PVector3 Position;
	public Action_PlayerOperation()
	{
		this.Dir = new PVector3();
		this.Position = new PVector3();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.UnitIndex = reader.ReadInt32();
		this.PlayerOperation = reader.ReadByte();
		// Dir is read before Position. Both are fields, so ParseFormBinary fills them in place.
		this.Dir = new PVector3();
		this.Dir.ParseFormBinary(reader);
		this.Position = new PVector3();
		this.Position.ParseFormBinary(reader);
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.UnitIndex);
		writer.Write(this.PlayerOperation);
		this.Dir.ToBinary(writer);
		this.Position.ToBinary(writer);
	}
}
}namespace Proto{
/// <summary>
/// 33 bytes. It matches Action_PlayerOperation except that SkillID is inserted after UnitIndex, so
/// the two layouts cannot be read as each other.
/// </summary>
public class Action_PlayerFireSkill:ISerializerable{
	public int UnitIndex;
	public int SkillID;
	public byte PlayerOperation;
	public PVector3 Dir;
	public PVector3 Position;
	public Action_PlayerFireSkill()
	{
		this.Dir = new PVector3();
		this.Position = new PVector3();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.UnitIndex = reader.ReadInt32();
		this.SkillID = reader.ReadInt32();
		this.PlayerOperation = reader.ReadByte();
		this.Dir = new PVector3();
		this.Dir.ParseFormBinary(reader);
		this.Position = new PVector3();
		this.Position.ParseFormBinary(reader);
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.UnitIndex);
		writer.Write(this.SkillID);
		writer.Write(this.PlayerOperation);
		this.Dir.ToBinary(writer);
		this.Position.ToBinary(writer);
	}
}
}namespace Proto{
/// <summary>
/// 48 bytes: UnitIndex 4, three vectors of 12 each, then an 8-byte tick count.
/// </summary>
public class Action_DirChanged:ISerializerable{
	public int UnitIndex;
	public PVector3 Dir;
	public PVector3 Position;
	public PVector3 Forward;
	public long TicksOfNow;
	public Action_DirChanged()
	{
		this.Dir = new PVector3();
		this.Position = new PVector3();
		this.Forward = new PVector3();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.UnitIndex = reader.ReadInt32();
		this.Dir = new PVector3();
		this.Dir.ParseFormBinary(reader);
		this.Position = new PVector3();
		this.Position.ParseFormBinary(reader);
		this.Forward = new PVector3();
		this.Forward.ParseFormBinary(reader);
		// TicksOfNow is sent unchanged as a raw 64-bit integer. No unit or clock is recorded on
		// the wire.
		this.TicksOfNow = reader.ReadInt64();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.UnitIndex);
		this.Dir.ToBinary(writer);
		this.Position.ToBinary(writer);
		this.Forward.ToBinary(writer);
		writer.Write(this.TicksOfNow);
	}
}
}namespace Proto{
/// <summary>
/// Carries no fields, so the body is zero bytes.
/// </summary>
public class Action_Quit:ISerializerable{
	public Action_Quit()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
	}
}
}namespace Proto{
/// <summary>
/// 1 byte, so only command values 0 to 255 can be sent.
/// </summary>
public class Action_DebugCommand:ISerializerable{
	public byte Command;
	public Action_DebugCommand()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Command = reader.ReadByte();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Command);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes: the index. The layout is identical to Notify_ElementExitState.
/// </summary>
public class Notify_ElementJoinState:ISerializerable{
	public int Index;
	public Notify_ElementJoinState()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Index = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Index);
	}
}
}namespace Proto{
/// <summary>
/// 4 bytes, laid out the same as Notify_ElementJoinState.
/// </summary>
public class Notify_ElementExitState:ISerializerable{
	public int Index;
	public Notify_ElementExitState()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Index = reader.ReadInt32();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Index);
	}
}
}namespace Proto{
/// <summary>
/// 8 bytes: two floats, Time then RealTime.
/// </summary>
public class Notify_SyncFrame:ISerializerable{
	public float Time;
	public float RealTime;
	public Notify_SyncFrame()
	{
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Time = reader.ReadSingle();
		this.RealTime = reader.ReadSingle();
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Time);
		writer.Write(this.RealTime);
	}
}
}namespace Proto{
/// <summary>
/// 20 bytes: Index 4, then Position and Forward as two-float vectors of 8 each.
/// </summary>
public class Notify_SetMoveDir:ISerializerable{
	public int Index;
	public PVector2 Position;
	public PVector2 Forward;
	public Notify_SetMoveDir()
	{
		this.Position = new PVector2();
		this.Forward = new PVector2();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Index = reader.ReadInt32();
		this.Position = new PVector2();
		this.Position.ParseFormBinary(reader);
		this.Forward = new PVector2();
		this.Forward.ParseFormBinary(reader);
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Index);
		this.Position.ToBinary(writer);
		this.Forward.ToBinary(writer);
	}
}
}namespace Proto{
/// <summary>
/// Byte-for-byte the same 20-byte layout as Notify_SetMoveDir. Nothing in the payload distinguishes
/// the two.
/// </summary>
public class Notify_SetMoveNegDir:ISerializerable{
	public int Index;
	public PVector2 Position;
	public PVector2 Forward;
	public Notify_SetMoveNegDir()
	{
		this.Position = new PVector2();
		this.Forward = new PVector2();
	}

	public void ParseFormBinary( BinaryReader reader)
	{
		this.Index = reader.ReadInt32();
		this.Position = new PVector2();
		this.Position.ParseFormBinary(reader);
		this.Forward = new PVector2();
		this.Forward.ParseFormBinary(reader);
	}
	public void ToBinary(System.IO.BinaryWriter writer)
	{
		writer.Write(this.Index);
		this.Position.ToBinary(writer);
		this.Forward.ToBinary(writer);
	}
}
}

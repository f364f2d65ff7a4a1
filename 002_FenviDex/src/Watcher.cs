/*
 * Synchronises battle units between peers. Each frame, the LateUpdate of the single Watcher
 * component runs UnitToWatch.Watch on every registered unit; Watch compares the unit with the
 * snapshot it last broadcast and, when something changed, packs a chunk-flagged message and sends
 * it through the P2P client. Incoming messages enter through RecvAction, which drops repeats by
 * their assurance id and dispatches by kind to RecvActionNor, the hit reader or RecvEmoticon.
 * RecvActionNor must read fields in exactly the order Watch writes them. Static state (client,
 * host flag, registered units, pings, assurance ids, recorder) is set up by Activate, which must
 * run before any broadcast, and the Compress and Extract helpers quantise floats into bytes and
 * ushorts for the wire.
 */
using UnityEngine;
using System.Collections.Generic;
using TalnoTec;
using JEvtSys;
using FenviDex;
using FastBuf;
using Proto;

public class Watcher : MonoBehaviour
{
	/// <summary>
	/// Last known ping per net character uid. SetPing writes it, and every outgoing unit message
	/// ends with the entry for its uid.
	/// </summary>
	public static Dictionary<string, byte> dicPing = new Dictionary<string, byte>();

	static int recvCnt = 0;
	public static RecordInfo record = null;
	public static RecordInfo replay = null;
	public static bool broken_saved_records = false;
	public static List<JEventBuff> saved_records = new List<JEventBuff>();

	/// <summary>
	/// Message kinds live in the lowest decimal digit of the ushort header, and the digits above it
	/// hold an assurance id from MakeSendID. For example, header 30 means id 3 and kind normal.
	/// </summary>
	public static ushort action_normal = 0;
	public static ushort action_hit = 1;
	public static ushort action_emoticon = 2;

	/// <summary>
	/// Minimum seconds between unreliable reports of a changed angle. Both WatchInput and
	/// UnitToWatch.Watch use it.
	/// </summary>
	public static float REPORT_INPUT_GAP = 0.05f;

	static public void SetPing(string net_uid, byte ping) 
	{
		// Pings are only stored while the dungeon page exists.
		if (!PagePlayDungeon.obj) 
			return;

		if (dicPing.ContainsKey(net_uid))
			dicPing[net_uid] = ping;
		else
			dicPing.Add(net_uid, ping);
	}

	static public void RecvAction(List<byte> list)
	{
		// 어뉤튜링으로 중복된 패킷들이 들어오는 것을 방지
		var buffer = new JEventBuff();
		buffer.m_listBuff = list;
		ushort hd = 0;
		buffer.Get(ref hd);
		// hd / 10 is the assurance id and hd % 10 is the kind. A nonzero id already seen within
		// the last two seconds is dropped, so of two copies of header 30 only the first is
		// processed. Id 0 is never deduplicated. The whole list, header included, goes to the
		// handler, which reads the header again.
		ushort ass = (ushort)(hd / 10);
		if (ass > 0) {
			if (dicAssurance.ContainsKey(ass)) {
				Debug.Log("Ignore by assurance(" + ass + ")");
				return;
			}
			Debug.Log("Add assurance(" + ass + ")");
			dicAssurance.Add(ass, Time.realtimeSinceStartup);
		}

		// Kinds 3 to 9 pass the assurance check and are then ignored.
		if ((hd % 10) == 0)
			RecvActionNor (list);
		else if ((hd % 10) == 1)
			World.single.ReadHit (list);
		else if ((hd % 10) == 2) {
			RecvEmoticon(list);
		}
	}

	static public void RecvEmoticon(List<byte> list)
	{
		var buffer = new JEventBuff();
		buffer.m_listBuff = list;
		ushort hd = 0;
		string netCharUID = string.Empty;
		string uidTo = string.Empty;
		byte idxFace = 0;
		// Field order must match ShotEmoticon: header, sender uid, target uid, face index.
		buffer.Get(ref hd).Get(ref netCharUID).Get(ref uidTo).Get(ref idxFace);
		Emoticon.FireEmoticon(netCharUID, uidTo, (Emoticon.FACE)idxFace);
	}

	/// <summary>
	/// Fields are present only when their chunk bit is set, so adding or skipping a read for any
	/// bit shifts every later field. An unknown uid ends processing before anything past the uid is
	/// read.
	/// </summary>
	static public void RecvActionNor(List<byte> list) {
		var buffer = new JEventBuff();
		buffer.m_listBuff = list;
		string netCharUID = string.Empty;
		ushort stamp = 0;
		// The first ushort is the message header, which becomes the record stamp.
		buffer.Get(ref stamp).Get(ref netCharUID);

		UnitBattle unit = _GetUnit(netCharUID);
		if(!unit)
			return;

		if (unit.GetComponent<Animation> ().cullingType != AnimationCullingType.BasedOnRenderers)
			unit.GetComponent<Animation> ().cullingType = AnimationCullingType.BasedOnRenderers;

		// While recording, every received unit message is recorded, including ones that are later
		// held.
		if (record != null) {
			record.RecordTo (list, stamp);
		}

		// Position is always present: two ushorts in steps of 1/200, then the chunk bit set.
		ushort x = 0, y = 0, chunk = 0;
		buffer.Get(ref x).Get(ref y).Get(ref chunk);

		byte temp = 0, uid = 0;

		bool bAssurance = false;
		bool bHold = false;
		bool bIgnore = false;
		bool bTagout = false;

		if((chunk & UnitToWatch.chunk_ani) != 0) {
			buffer.Get(ref temp).Get(ref uid);

			// For animation category values 12 through 28, the unit's life effects are cleared
			// first.
			if(temp >= 12 && temp <= 28) {
				unit.ClearLifeEff (true);
			}

			UnitBase.AniCat cat = (UnitBase.AniCat)temp;
			bAssurance = cat == UnitBase.AniCat.Def;
			// A held message neither plays its animation nor moves the unit. A message is held
			// when the unit is half-pained and the category is not important, or when the category
			// is Down, Pain or Stand.
			bHold |= unit.IsHalfPain() && !unit.IsImportantAni(cat);
			if(cat == UnitBase.AniCat.Down || cat == UnitBase.AniCat.Pain || cat == UnitBase.AniCat.Stand)
				bHold = true;

			if(bHold)
				Debug.Log("<color='#ff3399'>Ignore Motion in pain</color>");

			// bIgnore is true when the category differs from the one the unit is playing and is
			// not held. Cooldowns start only in that case, so repeating a category does not
			// restart them.
			bIgnore = unit.cat != cat && !bHold;
			if(bIgnore) {
				// Spc0 and the next two categories map to skill slots 0 to 2. skill_info is
				// indexed only when that slot exists.
				int idx = (int)cat - (int)UnitBase.AniCat.Spc0;
				if(idx >= 0 && idx < 3) {
					unit.StartSkillCool(idx);
					if(idx < unit.skill_info.Count) {
						unit.tuff_mode = unit.skill_info[idx].Tuff != 0 || unit.structMove;
						unit.god_mode = (int)unit.skill_info[idx].God == 0 ? false : true;
					}
				} else if(cat == UnitBase.AniCat.Roll) {
					unit.cool_start_avoid = Time.timeSinceLevelLoad;
				} else if(cat == UnitBase.AniCat.Def) {
					unit.cool_start_defence = Time.timeSinceLevelLoad;
				}
			}

			bTagout = cat == UnitBase.AniCat.Tagout;
			if(!bTagout) {
				if(!bHold) {
					if(unit.IsStepAni(cat) || cat == UnitBase.AniCat.Stand) {
						unit.tuff_mode = false;
						unit.god_mode = false;
						unit.def_mode = false;
						unit.ChangeState(UnitBattle.State.Normal);
					}
				}

				// A new defence or roll changes the state. Leaving a defence for any other
				// category sets state to Normal directly, without ChangeState.
				if(bIgnore) {
					if(cat == UnitBase.AniCat.Def) {
						unit.ChangeState(UnitBattle.State.Def);
					} else if(cat == UnitBase.AniCat.Roll) {
						unit.ChangeState(UnitBattle.State.Roll);
					} else if(unit.cat == UnitBase.AniCat.Def) {
						unit.state = UnitBattle.State.Normal;
					}
				}
				GameDebug.Log("PlayAnimation | " + cat.ToString());

				// A summoned unit is activated and enters TagIn instead of playing the received
				// animation.
				if((chunk & UnitToWatch.chunk_summoned) != 0) {
					unit.gameObject.SetActive(true);
					unit.summoned = true;
					unit.ChangeState(UnitBattle.State.TagIn);
				} else if(!bHold) {
					unit.PlayAnimation(cat);
				}

				// A summoned unit whose current category is in 12 through 28 is forced into the
				// Attack state.
				if(unit.summoned && (int)unit.cat >= 12 && (int)unit.cat <= 28)
					unit.state = UnitBattle.State.Attack;

				if(!unit.gameObject.activeSelf) {
					GameDebug.Log("unit state error!");
				}
				// The sender's animation uid is kept even when the animation was held.
				unit.ani_uid = uid;
			}
		}

		// One angle byte, decoded by ExtractAngle. A unit that moves freely, locally or per the
		// sender's free-moving bit, turns toward it via target_angle; any other unit snaps to it
		// with ResetAngle.
		if((chunk & UnitToWatch.chunk_angle) != 0) {
			buffer.Get(ref temp);

			bool bAdjustEnable = unit.IsFreeMove();
			bool bFreeMoving = (chunk & UnitToWatch.chunk_free_moving) != 0;

			if(bAdjustEnable || bFreeMoving) {
				unit.target_angle = ExtractAngle(temp);
			} else {
				unit.ResetAngle(ExtractAngle(temp));
			}
		}

		// A held message leaves position untouched; otherwise the unit slides softly to the
		// decoded position.
		if(!bHold) {
			unit.SetPosSoft(ExtractPos2(x, y), unit.cat);
		}

		// The sender removes this bit when maintain turns on, so receiving it always means
		// maintain ended. A charging unit ends its charge instead.
		if((chunk & UnitToWatch.chunk_maintain) != 0) {
			if(unit.charge_max_power > 0) {
				GameDebug.Log("<color='#ffff00'>Recv Maintain Off in Charge</color>");
				unit.EndCharge();
			} else {
				GameDebug.Log("<color='#ffff00'>Recv Maintain Off</color>");
				unit.isMaintainAni = false;
				unit.stop_life_timer = true;
			}
		}

		if((chunk & UnitToWatch.chunk_energy) != 0) {
			buffer.Get(ref temp);
			unit.SetSkillEnergy(temp);
		}

		// A summoned unit simply tags out. Any other unit tags out with the sender's tag_to_first
		// flag, and the world then picks the next unit to tag in.
		if(bTagout) {
			if(unit.summoned) {
				unit.ChangeState(UnitBattle.State.TagOut);
				unit.summoned = false;
			} else {
				unit.tag_to_first = (chunk & UnitToWatch.chunk_tag_to_first) != 0;
				unit.ChangeState(UnitBattle.State.TagOut);
				unit.ani_uid = uid;

				World.single.NextTagIn(unit);
			}
		}

		if((chunk & UnitToWatch.chunk_free_moving) != 0) {
			// The bool is read straight into the unit's mustFreeMoving field.
			buffer.Get(ref unit.mustFreeMoving);
		}

		// The payload is a short id and a level, plus grade and a float elapsed time when
		// RecordInfo.version is 2 or more. These fields are read even when the id is -1, so later
		// reads stay aligned. Config entries with Party 1 become team buffs.
		if((chunk & UnitToWatch.chunk_add_buff) != 0) {
			short buff_id = -1;
			byte lv = 1;
			byte grade = 1;
			float elpased = 0;
			buffer.Get(ref buff_id);
			buffer.Get(ref lv);
			if(RecordInfo.version >= 2) {
				buffer.Get(ref grade);
				buffer.Get(ref elpased);
			}
			if(buff_id != -1) {
				var magEffInfo = ConfigMgr.getInstance().getByEntry<MagicEffect_config>((int)buff_id);
				if(null != magEffInfo)
				{
					if(magEffInfo.Party == 1)
					{
						var teamBuffs = World.single.AddTeamBuff(buff_id, unit, unit, lv, grade, true, true);
						if(RecordInfo.version >= 2)	{
							World.single.ReviseBuffTime(teamBuffs, elpased);
						}
					}
					else
                    {
						int buffid = World.single.AddBuff(buff_id, unit, unit, lv, grade, true, true);
						if(RecordInfo.version >= 2)	{
							World.single.ReviseBuffTime(buffid, elpased);
						}
					}
				}
			}
		}

		// After any Def animation the sender appends a rate byte, which restores how far the
		// button hold had got, from 0 to 1.
		if(bAssurance) {
			buffer.Get (ref temp);
			unit.btnStateElpased = ExtractRate(temp);
		}

		if((chunk & UnitToWatch.chunk_hp_sp_tick) != 0) {
		}

		// The skill index byte is read and discarded only to keep later reads aligned.
		if((chunk & UnitToWatch.chunk_use_skill) != 0) {
			buffer.Get (ref temp);
		}

		// The byte is elapsed time in tens, so 12 becomes 120. It is followed by the sender's ping
		// byte, which is stored for this uid.
		if((chunk & UnitToWatch.chunk_time_sync) != 0) {
			buffer.Get (ref temp);
			if(World.single) {
				float time = temp * 10f;
				World.single.SetElapsedForSync(time);
			}

			byte ping = JP2PClient.MAX_PING_MS;
			buffer.Get(ref ping);

			SetPing(netCharUID, ping);
		}
	}

	/// <summary>
	/// Only the host applies remote input. Button 255 means no button, and angle 255 means not
	/// moving; any other angle is a compressed pad angle. A button or movement calls ToggleAuto on
	/// a unit currently controlled by AI.
	/// </summary>
	static public void RecvInput(string strUIDNetChar, byte btn, byte angle)
	{
		if(!isHost)
			return;

		UnitBattle unit = _GetUnit(strUIDNetChar);
		if (unit == null) {
			JLog.FATAL ("[P2P] Can not found unit(uid=" + strUIDNetChar + ")");
			return;
		}

		if (btn == 255)
			unit.btnState = UnitBattle.ButtonState.None;
		else {
			unit.btnState = (UnitBattle.ButtonState)btn;
			if (unit.control_by == UnitBattle.ControlBy.AI)
				unit.ToggleAuto ();
		}

		unit.mustMoving = angle < 255;
		if (unit.mustMoving) {
			unit.anglePad = ExtractAngle(angle);
			if (unit.control_by == UnitBattle.ControlBy.AI)
				unit.ToggleAuto();
		}
	}

	/// <summary>
	/// Returns the unit for a net uid, or null, logging unknown uids. In TeamRaid the uid is parsed
	/// as an int and only values of -2 or more are logged; int.Parse throws on a uid that is not a
	/// number.
	/// </summary>
	static UnitBattle _GetUnit(string net_uid)
	{
		UnitBattle unit = null;
		if (World.single.eWorldType == World.Type.TeamRaid) {
			if (!World.single.dicCharUID.TryGetValue (net_uid, out unit)) {
				// 특별히 지정된 Server NPC'S는 Unit을 갖지 않음
				if (int.Parse (net_uid) >= -2)
					GameDebug.LogError ("Strange uid(" + net_uid + ") at Watcher");
			}
		} else {
			if (!World.single.dicCharUID.TryGetValue (net_uid, out unit)) {
				GameDebug.LogError ("Strange uid(" + net_uid + ") at Watcher");
			}
		}
		return unit;
	}

	/// <summary>
	/// Activates as host with no client if needed, registers every world unit, then starts the
	/// recorder. InitRecord must run first; otherwise this logs and stops, with the units already
	/// registered.
	/// </summary>
	static public void BeginRecord()
	{
		if (!activated) {
			Activate(true, null);
		}
		if (!activated) {
			GameDebug.LogError("Watcher is deactivated");
			return;
		}

		if(!World.single) {
			GameDebug.LogError("World.single = null");
			return;
		}

		foreach(UnitBattle unit in World.single.dicCharUID.Values) {
			AddUnit(unit);
		}

		if(record == null) {
			GameDebug.LogError("record = null");
			return;
		}

		record.DoStart();

		GameDebug.Log ("<color='#ff8800'>Start Recording...</color>");
	}

	static public void InitRecord ()
	{
		record = new RecordInfo ();
	}

	/// <summary>
	/// The emoticon is sent under the first non-null hero's net uid. The header is plain kind 2
	/// with no assurance id, so receivers never drop it as a repeat.
	/// </summary>
	static public void ShotEmoticon(string uidTo, byte idxFace)
	{
		if (!World.mainHero)
			return;
		
		if (!activated)
			return;

		if (client == null)
			return;

		var netCharUID = string.Empty;
		foreach(var hero in World.single.heroes) {
			if(hero){
				netCharUID = hero.GetNetCharUID();
				break;
			}
		}
		if (netCharUID == string.Empty)
			return;

		var buffer = new JEventBuff ();
		buffer.Put(action_emoticon).Put(netCharUID).Put(uidTo).Put(idxFace);
		if(client != null) client.BroadCastAction2(buffer.m_listBuff, true, false);
	}

	/// <summary>
	/// obj exists only after Activate.
	/// </summary>
	static public void BroadCastHit(JEventBuff buff, bool reliable, bool assurance)
	{
		obj.BroadCastAction(buff.m_listBuff, reliable, assurance);
	}

	/// <summary>
	/// cntBroadcast counts only sends made while a client exists.
	/// </summary>
	public void BroadCastAction(List<byte> listBuff, bool reliable, bool assurance)
	{
		if (client != null) {
			client.BroadCastAction2(listBuff, reliable, assurance);
			cntBroadcast++;
		}
	}

	public void ReportControl(string strUIDChar, byte btn, byte angle, bool reliable)
	{
		if (client != null) {
			client.ReportControl(strUIDChar, btn, angle, reliable);
			cntReport++;
		}
	}

	/// <summary>
	/// Returns 255 when the main hero is not moving. CompressAngle returns at most 234, so 255 can
	/// never be a real angle.
	/// </summary>
	byte _make_moving_byte()
	{
		if (World.mainHero == null)
			return 255;

		if (!World.mainHero.mustMoving)
			return 255;

		return CompressAngle(World.mainHero.anglePad);
	}

	/// <summary>
	/// toggle is true when movement starts or stops or the button changed. Because &amp;&amp; binds
	/// tighter than ||, an angle change alone is reported at most every REPORT_INPUT_GAP seconds,
	/// while a toggle is always reported. Toggles are sent reliably, and any report becomes
	/// reliable if 0.1 s has passed since the last reliable one.
	/// </summary>
	void WatchInput()
	{
		if (World.mainHero == null) return;

		byte moving = _make_moving_byte ();

		bool toggle = (moving == 255 && anglePad != 255) ||
			(moving != 255 && anglePad == 255) ||
			btnState != World.mainHero.btnState;

		bool report = anglePad != moving && recentReport + REPORT_INPUT_GAP < Time.unscaledTime || toggle;

		if (report) {
			bool reliable = toggle;

			recentReport = Time.unscaledTime;

			JLog.P2P ("[P2P] #" + cntReport.ToString() + " Report control to Admin");

			anglePad = moving;
			btnState = World.mainHero.btnState;
			byte btn = 255;
			if (World.mainHero.btnState != UnitBattle.ButtonState.None) {
				btn = (byte)World.mainHero.btnState;
			}

			if (!reliable && lastReliableReportInput + 0.1f < Time.unscaledTime)
				reliable = true;
			if (reliable)
				lastReliableReportInput = Time.unscaledTime;

			ReportControl(World.mainHero.GetNetCharUID(), btn, anglePad, reliable);
		
			// Tag buttons are cleared after one report, so each is sent once.
			if(World.mainHero.btnState == UnitBattle.ButtonState.TagToA || World.mainHero.btnState == UnitBattle.ButtonState.TagToB) {
				World.mainHero.btnState = UnitBattle.ButtonState.None;
				btnState = UnitBattle.ButtonState.None;
			}
		}
	}

	/// <summary>
	/// Adds 0.5 and truncates toward zero, which rounds half up for non-negative values. Negative
	/// values shift up instead: -1.2 gives (int)-0.7 = 0.
	/// </summary>
	public static int RoundToInt (float val)
	{
		return (int)(val + 0.5);
	}

	/// <summary>
	/// Wraps one turn into -180..180, shifts it to 0..360 and scales by 0.65, giving 0..234. For
	/// example, 90 becomes 270 × 0.65 = 175.5, then 176, and ExtractAngle returns 176 × 1.5384 −
	/// 180 ≈ 90.76, so each step is about 1.5 degrees.
	/// </summary>
	public static byte CompressAngle(float angle)
	{
		if (angle < -180)
			angle += 360;
		else if (angle > 180)
			angle -= 360;

		return (byte)RoundToInt(Mathf.Clamp(angle + 180f, 0f, 360f) * 0.65f);
	}

	/// <summary>
	/// Maps -1..1 to 0..200 in steps of 0.01; ExtractDir subtracts 100 and scales back.
	/// </summary>
	public static byte CompressDir(float dir)
	{
		return (byte)(Mathf.Clamp(RoundToInt(dir * 100), -100, 100) + 100);
	}

	/// <summary>
	/// Thousandth steps offset by 30000, covering -30 to 35.535; ExtractPos3 reverses this for y.
	/// </summary>
	public static ushort CompressHeight(float height)
	{
		return (ushort)Mathf.Clamp(RoundToInt(height * 1000) + 30000, 0, 65535);
	}

	/// <summary>
	/// The ceiling keeps any positive rate at 1 or more, so a nearly empty bar is not sent as 0.
	/// </summary>
	public static byte CompressHPRate(float rate)
	{
		return (byte)Mathf.Clamp(Mathf.CeilToInt(rate * 255.0f), 0, 255);
	}

	/// <summary>
	/// Steps of 0.005 from 0 to 327.675, with negative coordinates clamped to 0. ExtractPos2 and
	/// ExtractPos3 divide by 200.
	/// </summary>
	public static ushort CompressPos(float pos)
	{
		return (ushort)Mathf.Clamp(RoundToInt(pos * 200), 0, 65535);
	}

	/// <summary>
	/// Tenths from -10 to 10 offset by 100; ExtractPush reverses this.
	/// </summary>
	public static byte CompressPush(float push)
	{
		return (byte)(Mathf.Clamp(RoundToInt(push * 10), -100, 100) + 100);
	}

	/// <summary>
	/// Tenths from 0 to 25.5; ExtractQuake reverses this.
	/// </summary>
	public static byte CompressQuake(float quake)
	{
		return (byte)Mathf.Clamp(RoundToInt(quake * 10), 0, 255);
	}

	/// <summary>
	/// 0..1 in 255 steps, the inverse of ExtractRate.
	/// </summary>
	public static byte CompressRate(float rate)
	{
		return (byte)Mathf.Clamp(RoundToInt(rate * 255), 0, 255);
	}

	public static float ExtractAngle(byte angle)
	{
		return angle * 1.5384f - 180f;
	}

	public static Vector3 ExtractDir(byte x, byte y, byte z)
	{
		return new Vector3((x - 100f) * 0.01f, (y - 100f) * 0.01f, (z - 100f) * 0.01f);
	}

	public static float ExtractHPRate(byte rate)
	{
		return ((float)rate) / 255f;
	}

	public static Vector2 ExtractPos2(ushort x, ushort y)
	{
		return new Vector2(((float)x) / 200.0f, ((float)y) / 200.0f);
	}
	public static Vector3 ExtractPos3(ushort x, ushort y, ushort z)
	{
		return new Vector3(((float)x) / 200.0f, (((float)y) - 30000) * 0.001f, ((float)z) / 200.0f);
	}

	public static float ExtractPush(byte push)
	{
		return ((float)(push - 100)) * 0.1f;
	}

	public static float ExtractQuake(byte quake)
	{
		return ((float)quake) * 0.1f;
	}

	public static float ExtractRate(byte rate)
	{
		return ((float)rate) / 255f;
	}

	public static ushort[] MakePosUShort(Vector2 pos)
	{
		ushort[] ret = new ushort[2];
		ret[0] = CompressPos(pos.x);
		ret[1] = CompressPos(pos.y);
		return ret;
	}

	public static bool activated = false;
	public static JP2PClient client = null;
	public static bool useAssurance = true;

	public static int cntBroadcast = 0;
	public static ushort sendID = 0;

	public static bool isHost = true;
	/// <summary>
	/// Steps by 10 so the id fills the digits above the header's kind digit. Counting goes 63990,
	/// then 64000, then back to 10, so 0, which means no assurance, is never returned.
	/// </summary>
	public static ushort MakeSendID()
	{
		sendID += 10;
		if (sendID > 64000)
			sendID = 10;
		return sendID;
	}

	/// <summary>
	/// A second call is rejected until OnDestroy clears activated. Clears registered units and
	/// pings and creates the object whose LateUpdate drives broadcasting.
	/// </summary>
	public static void Activate(bool isHostTo, JP2PClient clientTo)
	{
		if (activated) {
			GameDebug.LogError ("You activate 'Watcher' twice!");
			return;
		}

		client = clientTo;
		activated = true;
		cntBroadcast = 0;
		isHost = isHostTo;
		dicUnit.Clear ();
		dicPing.Clear ();

		GameObject obj = new GameObject("Watcher");
		Watcher.obj = obj.AddComponent<Watcher>();
	}

	public static Watcher obj;

	/// <summary>
	/// Watched units keyed by unit uid. dicAssurance holds received assurance ids with their
	/// arrival time in real seconds.
	/// </summary>
	static Dictionary<int, UnitToWatch> dicUnit = new Dictionary<int, UnitToWatch>();
	static Dictionary<ushort, float> dicAssurance = new Dictionary<ushort, float> ();

	/// <summary>
	/// On a duplicate uid the error is logged and the existing watcher is kept.
	/// </summary>
	public static void AddUnit(UnitBattle unit)
	{
		if (dicUnit.ContainsKey (unit.uid)) {
			GameDebug.LogError ("Can not add unit(same uid) at Watcher" + unit.uid);
			return;
		}
		dicUnit.Add(unit.uid, new UnitToWatch(unit));
	}

	/// <summary>
	/// Returns null on non-host peers, so Watch skips party buff bookkeeping there.
	/// </summary>
	public static UnitToWatch GetUnit(int uid)
	{
		if (!isHost)
			return null;
		
		UnitToWatch ut = null;
		dicUnit.TryGetValue(uid, out ut);
		return ut;
	}

	/// <summary>
	/// While inactive every unit may process; once active, only registered units.
	/// </summary>
	public static bool IsEnableProcess(int uid)
	{
		if (!activated)
			return true;
		
		if (dicUnit.ContainsKey (uid))
			return true;

		return false;
	}

	/// <summary>
	/// Marks the current adjusted angle as already sent, so the next Watch does not report it as a
	/// change.
	/// </summary>
	public static void SubmitAngleManually(UnitBattle unit)
	{
		if (!unit)
			return;
		UnitToWatch uw = null;
		if (!dicUnit.TryGetValue(unit.uid, out uw))
			return;

		uw.angleStep = unit.adjusted_angle;
	}

	public static void logUnit()
	{
		int i = 0;
		string str = string.Empty;
		foreach(var kv in dicUnit) {
			str += "unit to watch(#" + i.ToString () + " " + kv.Value.owner.name + ")\n";
			i++;
		}
		str += "watch total " + dicUnit.Count + " units";
		GameDebug.Log(str);
	}

	/// <summary>
	/// Non-host peers never remove units here.
	/// </summary>
	public static void RemoveUnit(UnitBattle unit)
	{
		if (!isHost)
			return;

		if (!dicUnit.ContainsKey (unit.uid))
			return;
		
		dicUnit.Remove (unit.uid);
	}


	/// <summary>
	/// Last moving byte reported by WatchInput, 255 for not moving; btnState below is the last
	/// reported button.
	/// </summary>
	public byte anglePad = 0;

	public UnitBattle.ButtonState btnState = UnitBattle.ButtonState.None;
	int cntReport = 0;
	float recentReport = 0;

	float lastReliableReportInput = 0;

	/// <summary>
	/// Runs after Update, so each unit's state for the frame is final before it is compared.
	/// Expired ids are collected first because a Dictionary cannot change while it is being
	/// enumerated.
	/// </summary>
	void LateUpdate ()
	{
		foreach (var kv in dicUnit) {
			kv.Value.Watch();
		}

		List<ushort> toRemove = new List<ushort> ();
		foreach (var kv in dicAssurance) {
			if (kv.Value + 2f < Time.realtimeSinceStartup) {
				toRemove.Add (kv.Key);
			}
		}

		foreach (var val in toRemove)
			dicAssurance.Remove (val);
	}

	/// <summary>
	/// Client, host flag, pings and assurance ids are left as they are.
	/// </summary>
	void OnDestroy ()
	{
		obj = null;
		activated = false;
		dicUnit.Clear ();
	}
}

/// <summary>
/// Holds the state last broadcast for one unit. Watch compares the unit against it, and Submit
/// copies the unit's current values for each bit that was sent.
/// </summary>
public class UnitToWatch
{
	public void Submit(ushort chunk)
	{
		if ((chunk & chunk_ani) != 0) {
			cat = owner.cat;
		}
		if ((chunk & chunk_angle) != 0) {
			angleStep = owner.adjusted_angle;
			recentReportAngle = Time.unscaledTime;
		}
		if ((chunk & chunk_maintain) != 0) {
			maintain = owner.isMaintainAni;
		}
		if ((chunk & chunk_free_moving) != 0) {
			free_moving = owner.IsFreeMove() && owner.mustMoving;
		}
	}

	public UnitBase.AniCat cat = UnitBase.AniCat.Nor;
	public float angleStep = 0;
	public bool maintain = false;
	public bool free_moving = false;

	/// <summary>
	/// Longest gap between reliable broadcasts when nothing important changed.
	/// </summary>
	static float GAP_RELIABLE_BROADCAST = 0.2f;
	float lastReliableBroadcast = 0;
	float recentReportAngle = 0;

	/// <summary>
	/// Submitting every bit seeds the snapshot from the unit, so its initial state is not broadcast
	/// as a change.
	/// </summary>
	public UnitToWatch(UnitBattle unit)
	{
		this.owner = unit;
		Submit(0xffff);
	}

	/// <summary>
	/// Bit flags for the chunk field. Ani, angle, energy, free_moving, add_buff, use_skill and
	/// time_sync add payload in that order; the other bits only signal.
	/// </summary>
	public static ushort chunk_ani = 1;
	public static ushort chunk_angle = 2;
	public static ushort chunk_maintain = 4;
	public static ushort chunk_tag_to_first = 8;
	public static ushort chunk_energy = 16;
	public static ushort chunk_free_moving = 32;
	public static ushort chunk_add_buff = 64;
	public static ushort chunk_time_sync = 128;
	public static ushort chunk_hp_sp_tick = 256;
	public static ushort chunk_summoned = 512;
	public static ushort chunk_use_friend_hp = 1024;
	public static ushort chunk_use_skill = 2048;

	/// <summary>
	/// Elapsed time of the last time sync, in tens. It only grows.
	/// </summary>
	public byte elapsed10X = 0;

	public UnitBattle owner;

	/// <summary>
	/// Net uid of each synced buff, mapped to the start time last sent for it.
	/// </summary>
	public Dictionary<int, float> buffs = new System.Collections.Generic.Dictionary<int, float>();

	public void Watch()
	{
		// Nothing is sent while the world is starting or the unit is inactive.
		if(null != World.single && World.single.IsStarting())
			return;

		if (!owner.gameObject.activeSelf)
			return;
		
		bool report = false;
		ushort chunk = 0;

		bool isStep = owner.IsStepAni (cat);
		// Pain and Down are adopted without sending. A change to Nor is sent only when leaving a
		// step animation, and is adopted silently otherwise. Any other new category is sent.
		if (cat != owner.cat) {


			if (owner.cat == UnitBase.AniCat.Pain || owner.cat == UnitBase.AniCat.Down) {
				// 팰때에는 무조건 접수
				cat = owner.cat;
			} else if (owner.cat == UnitBase.AniCat.Nor) {
				if (isStep)
					chunk |= chunk_ani;
				else
					cat = UnitBase.AniCat.Nor;
			} else if (owner.cat != UnitBase.AniCat.Nor)
				chunk |= chunk_ani;
		}

		// Every sent non-Nor animation carries its angle. Otherwise an angle change is sent at
		// most every REPORT_INPUT_GAP seconds during step animations or non-free-move attacks.
		// When owner.IsStepAni(Max) holds and the snapshot is not a step, the angle is sent on
		// every call.
		if (owner.cat != UnitBase.AniCat.Nor && (chunk & chunk_ani) != 0) {
			chunk |= chunk_angle;
		} else if (owner.IsStepAni (UnitBase.AniCat.Max)) {
			if (!isStep) {
				chunk |= chunk_angle;
			} else if (angleStep != owner.adjusted_angle) {
				if (recentReportAngle + Watcher.REPORT_INPUT_GAP < Time.unscaledTime)
					chunk |= chunk_angle;
			}
		} else if (owner.state == UnitBattle.State.Attack && !owner.IsFreeMove()) {
			if (angleStep != owner.adjusted_angle) {
				if (recentReportAngle + Watcher.REPORT_INPUT_GAP < Time.unscaledTime)
					chunk |= chunk_angle;
			}
		}

		// A change in free movement forces the angle and a reliable report, and starting it first
		// aligns the pad to the angle. While free moving, target_angle changes are throttled like
		// other angles.
		bool isFreeMove = owner.IsFreeMove() && owner.mustMoving;
		if (free_moving != isFreeMove) {
			if(isFreeMove) {
				owner.AdjustPadToAngle();
			}
			chunk |= chunk_free_moving;
			chunk |= chunk_angle;
			report = true;
		} else if (isFreeMove && angleStep != owner.target_angle) {
			if (recentReportAngle + Watcher.REPORT_INPUT_GAP < Time.unscaledTime)
				chunk |= chunk_angle;
		}

		if (maintain != owner.isMaintainAni) {
			report = true;
			chunk |= chunk_maintain;
		}

		if ((chunk & chunk_ani) != 0) {
			if (owner.cat != UnitBase.AniCat.Down && owner.cat != UnitBase.AniCat.Pain) {
				report = true;
			}

			if (owner.cat == UnitBase.AniCat.Tagout && owner.tag_to_first)
				chunk |= chunk_tag_to_first;
			if((owner.cat == UnitBase.AniCat.Spc0 ||
				owner.cat == UnitBase.AniCat.Spc1 || owner.cat == UnitBase.AniCat.Spc2 ||
				owner.cat == UnitBase.AniCat.Roll ||
				owner.cat == UnitBase.AniCat.Spc3 || owner.cat == UnitBase.AniCat.Spc4 ||
				owner.cat == UnitBase.AniCat.Spc5 || owner.cat == UnitBase.AniCat.Spc6 ||
				owner.cat == UnitBase.AniCat.Spc7 || owner.cat == UnitBase.AniCat.Spc8 || 
				owner.cat == UnitBase.AniCat.Spc9 || owner.cat == UnitBase.AniCat.Def))
				chunk |= chunk_energy;
		}

		// Per call, only the first syncable buff that is new or has a new start time is sent; the
		// rest follow on later frames.
		Buff buff = null;
		if(World.single) {
			RemoveGarbageBuff();
			List<Buff> curbuffs = World.single.TryGetUnitBuffForIcon (owner);
			foreach(var buff_ in curbuffs) {
				if(buff_.do_not_sync)
					continue;

				float timeBuff = 0;
				if(buffs.TryGetValue(buff_.uidNet, out timeBuff) && timeBuff == buff_.timeToStart)
					continue;

				buff = World.single.GetBuffByNetUID(buff_.uidNet);
				report = true;
				break;
			}
		}
		if (buff != null) {
			chunk |= chunk_add_buff;
			if (buffs.ContainsKey (buff.uidNet))
				buffs [buff.uidNet] = buff.timeToStart;
			else
				buffs.Add (buff.uidNet, buff.timeToStart);

			// 파티버프는 다른 유닛들도 버프 리스트를 갱신하도록 한다.
			if (buff.info.Party == 1) {
				// Teammates' snapshots get the same start time, so their own Watch does not send
				// the party buff again.
				var party = World.single.GetUnitGroup (owner);
				if (party != null) {
					foreach (var teamUnit in party) {
						if (teamUnit == null || teamUnit == owner)
							continue;

						var unitToWatch = Watcher.GetUnit (teamUnit.uid);
						if (unitToWatch != null) {
							unitToWatch.RemoveGarbageBuff ();

							unitToWatch.buffs [buff.uidNet] = buff.timeToStart;
						}
					}
				}
			}
		}
		// One-shot flags are cleared once noted, so each event is sent once.
		if (owner.hp_sp_ticked) {
			chunk |= chunk_hp_sp_tick;
			owner.hp_sp_ticked = false;
		}

		if (owner.summoned && owner.cat == UnitBase.AniCat.Tagin)
			chunk |= chunk_summoned;

		if (owner.in_use_friend_hp)
			chunk |= chunk_use_friend_hp;

		if (owner.bUsedSkill) {
			chunk |= chunk_use_skill;
			owner.bUsedSkill = false;
		}

		// With no change nothing is sent; the time sync bit is only added to messages already
		// going out.
		if (chunk == 0)
			return;
		
		Submit (chunk);



		// Sync fires when the truncated elapsed time is a multiple of 10, at most 2550, and past
		// the last sync. For example, 120 sends byte 12 once, and the receiver restores 120.
		if (World.single) {
			int eTime = (int)World.single.GetElapsed();
			if (eTime <= 2550 && eTime % 10 == 0) {
				byte eTimeFractional = (byte)(eTime / 10);
				if (elapsed10X < eTimeFractional) {
					chunk |= chunk_time_sync;
					elapsed10X = eTimeFractional;
				}
			}
		}

		string netCharUID = owner.GetNetCharUID();
		if (owner == World.mainHero && Watcher.client != null)
			Watcher.SetPing(netCharUID, Watcher.client.GetPing());

		var buffer = new JEventBuff ();
		ushort [] pos = Watcher.MakePosUShort(owner.GetPos());
		ushort msgType = Watcher.action_normal;
		// Important messages carry an assurance id so receivers drop repeats; all others carry
		// header 0.
		bool bReportAssurance = report;
		if (bReportAssurance) {
			msgType += Watcher.MakeSendID();
		}

		// Maintain turning on is kept off the wire by removing its bit, so receivers only ever see
		// maintain ending. If that was the only bit, the check below sends nothing.
		if ((chunk & chunk_maintain) != 0) {
			if (maintain) {
				chunk ^= chunk_maintain;
				GameDebug.Log("<color='#ffff00'>Broadcast Maintain On</color>");
			} else {
				GameDebug.Log("<color='#ffff00'>Broadcast Maintain Off</color>");
			}

		}

		// Fixed part: header, net uid, x and y in 1/200 steps, then chunk. Optional fields follow
		// in bit order, matching the reads in RecvActionNor.
		buffer.Put(msgType).Put(netCharUID).Put(pos[0]).Put(pos[1]).Put(chunk);

		bool bAssurance = false; 

		// A Def animation also appends the button hold rate, which the receiver reads through
		// bAssurance.
		if ((chunk & chunk_ani) != 0) {
			buffer.Put ((byte)cat).Put (owner.ani_uid);
			if(cat == UnitBase.AniCat.Def)
				bAssurance = true;
		}

		if ((chunk & chunk_angle) != 0) {
			if (isFreeMove) {
				buffer.Put(Watcher.CompressAngle(owner.target_angle));
			} else {
				buffer.Put(Watcher.CompressAngle(owner.adjusted_angle));
			}
		}

		if ((chunk & chunk_energy) != 0)
			buffer.Put ((byte)owner.CurSkillEnergy);
		if ((chunk & chunk_free_moving) != 0)
			buffer.Put (isFreeMove);

		if ((chunk & chunk_add_buff) != 0) {
			buffer.Put ((short)(buff.info.ID));
			buffer.Put (buff.lv);
			if(RecordInfo.version >= 2) {
				buffer.Put(buff.grade);
				buffer.Put(buff.timeToStart);
			}
		}

		if (bAssurance)
			buffer.Put (Watcher.CompressRate (owner.btnStateElpased));

		if ((chunk & chunk_hp_sp_tick) != 0)
		{
		}

		if ((chunk & chunk_use_skill) != 0) {
			buffer.Put (owner.bUsedSkillIndex);
		}
	
		if ((chunk & chunk_time_sync) != 0)	{
			buffer.Put (elapsed10X);
		}

		// Every message ends with the ping stored for this net uid; the main hero's entry was
		// refreshed above.
		byte ping = 100;
		Watcher.dicPing.TryGetValue(netCharUID, out ping);
		buffer.Put(ping);
			
		if (chunk == 0)
			return;

		if (Watcher.client != null)
		{
			JLog.P2P("[P2P] #" + Watcher.cntBroadcast.ToString() + " Broadcast action" + (report ? "(R)" : string.Empty));
		}

		// The recorder stores the message under stamp action_normal, without the assurance id.
		if(Watcher.record != null) {
			Watcher.record.RecordTo (buffer.m_listBuff, Watcher.action_normal);
		}

		// 이 함수 자체를 통제하지 말고 중요한 정보가 없는 한해서만 통제할 필요가 있다.
		if (!report && lastReliableBroadcast + GAP_RELIABLE_BROADCAST < Time.unscaledTime)
			report = true;
		
		// With the upgrade above, unimportant messages also go reliably at least every
		// GAP_RELIABLE_BROADCAST seconds. The assurance id depends only on the earlier report
		// value.
		if (report)
			lastReliableBroadcast = Time.unscaledTime;
		Watcher.obj.BroadCastAction (buffer.m_listBuff, report, bReportAssurance);
	}

	/// <summary>
	/// Drops snapshot entries for buffs the unit no longer shows, so a buff that returns under the
	/// same net uid is sent again.
	/// </summary>
	void RemoveGarbageBuff()
	{
		if (!World.single) return;
		var curbuffs = World.single.TryGetUnitBuffNetIDForIcon (owner);
		RemoveGarbageBuff (curbuffs);
	}

	void RemoveGarbageBuff(List<int> now_buffs)
	{
		// Keys are collected first because the dictionary cannot change while it is being
		// enumerated.
		List<int> toRemove = new List<int> ();

		foreach (var buffnet in buffs.Keys) {
			if (now_buffs.Contains (buffnet)) 
				continue;
			
			toRemove.Add(buffnet);
		}

		foreach (var id in toRemove)
			buffs.Remove (id);
	}
}


/// <summary>
/// Plays next_ani once the current animation stops, then disables itself so this happens only once.
/// </summary>
public class AniControl : MonoBehaviour
{
	public string next_ani;

	void Update () 
	{
		if(!GetComponent<Animation>().isPlaying) {
			GetComponent<Animation>().Play(next_ani);
			enabled = false;
		}
	}
}

/*
 * Request and reply messages for giving up a chapter event and for a monster message reset. Each
 * class writes its fields into a JEvtSys.JEventBuff with Put and reads them back with Get in
 * exactly the same order, so the order of statements in Serialize and Deserialize is the wire
 * layout. A list goes out as a 16-bit count followed by its items.
 */
using TalnoTec;
using System;
using System.Collections.Generic;


public class ExperienceEventGiveup_C2S : JClass.Structure
{
	public int ChapterId;
	public int EventId;
	
	public ExperienceEventGiveup_C2S()
	{
		this.ChapterId = 0;
		this.EventId = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ChapterId);
		jEvt.Put(this.EventId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.ChapterId);
		jEvt.Get(ref this.EventId);
		return true;
	}
	
}

public class ExperienceEventGiveup_S2C : JClass.Structure
{
	public int ChapterId;
	public List<int> EventIds;
	
	public ExperienceEventGiveup_S2C()
	{
		this.ChapterId = 0;
		this.EventIds = new List<int>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ChapterId);
		// Convert.ToInt16 throws OverflowException once EventIds holds more than 32767 ids. For
		// EventIds [5, 9] the buffer gets ChapterId, the short 2, then 5 and 9.
		jEvt.Put(System.Convert.ToInt16(this.EventIds.Count));
		foreach (int item in this.EventIds)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.ChapterId);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			int item = 0;
			jEvt.Get(ref item);
			// Items are appended, so ids already in EventIds stay ahead of the ones read. A zero
			// or negative count reads no items.
			this.EventIds.Add(item);
		}
		return true;
	}
}

/// <summary>
/// This message carries no data: neither the request nor the reply touches the buffer, and both
/// report success.
/// </summary>
public class ExperienceMonsterMsgReset_C2S : JClass.Structure
{
	
	public ExperienceMonsterMsgReset_C2S()
	{
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}
	
}

public class ExperienceMonsterMsgReset_S2C : JClass.Structure
{
	
	public ExperienceMonsterMsgReset_S2C()
	{
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}
	
}

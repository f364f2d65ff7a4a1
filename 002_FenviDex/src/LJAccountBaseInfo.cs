/// <summary>
/// What every player card shows of an account: id, name, portrait, level, fight value and guild
/// name. The friend, request, recommendation and detail records start with these fields.
/// </summary>
public class LJAccountBaseInfo : JClass.Structure
{
    public long AccountId;
    public string CharName;
    public int IconId;
    public int Level;
    public int FightValue;
    public string GuildName;

    public LJAccountBaseInfo()
    {
        AccountId = 0;
        CharName = string.Empty;
        IconId = 0;
        Level = 0;
        FightValue = 0;
        GuildName = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(CharName);
        jEvt.Put(IconId);
        jEvt.Put(Level);
        jEvt.Put(FightValue);
        jEvt.Put(GuildName);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref CharName);
        jEvt.Get(ref IconId);
        jEvt.Get(ref Level);
        jEvt.Get(ref FightValue);
        jEvt.Get(ref GuildName);
        return true;
    }
}

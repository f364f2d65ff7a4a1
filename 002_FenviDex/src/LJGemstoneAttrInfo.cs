/// <summary>
/// One gem attribute: its LJAttrTypeEnum code (plus 1000 when the value is a percentage) and its
/// value.
/// </summary>
public class LJGemstoneAttrInfo : JClass.Structure
{
    public int AttrType;
    public float AttrValue;

    public LJGemstoneAttrInfo()
    {
        AttrType = 0;
        AttrValue = 0f;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AttrType);
        jEvt.Put(AttrValue);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AttrType);
        jEvt.Get(ref AttrValue);
        return true;
    }
}

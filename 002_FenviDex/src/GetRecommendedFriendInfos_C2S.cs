using System;
using System.Collections.Generic;

/// <summary>
/// Recommended players; an empty search text asks for the server's picks.
/// </summary>
public class GetRecommendedFriendInfos_C2S : JClass.Structure
{
    public string SearchMsg;

    public GetRecommendedFriendInfos_C2S()
    {
        SearchMsg = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SearchMsg);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SearchMsg);
        return true;
    }
}

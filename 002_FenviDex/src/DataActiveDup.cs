using System.Collections.Generic;
using FastBuf;

/// <summary>
/// Reward table of the event (monster) dungeon being played: the four point thresholds of the
/// progress gauge and the drop id given at each one, read from ActivityDupReward for
/// Info.curSelectedDunID.
/// </summary>
public class DataActiveDup
{
    private static DataActiveDup _obj = null;

    public static DataActiveDup Obj
    {
        get
        {
            if (_obj == null)
            {
                _obj = new DataActiveDup();
            }
            return _obj;
        }
    }

    public float[] GetPointsByDupId()
    {
        return ConfigMgrHelper.GetActivityDupRewardPoints(Info.curSelectedDunID).ToArray();
    }

    public int[] GetRewardsByDupId()
    {
        List<int> rewards = new List<int>();
        ActivityDupReward_config config = ConfigMgr.getInstance().getByEntry<ActivityDupReward_config>(Info.curSelectedDunID);
        if (config != null)
        {
            rewards.Add(config.ClearReward1);
            rewards.Add(config.ClearReward2);
            rewards.Add(config.ClearReward3);
            rewards.Add(config.ClearReward4);
        }
        return rewards.ToArray();
    }
}

/*
 * Holds per-hero display data as public fields and has no behaviour of its own. Unity serializes
 * its int, long and string fields and shows them in the Inspector.
 */
using UnityEngine;

public class HeroDataCheck : MonoBehaviour
{

    public class HeroBaseData
    {
        [SerializeField]
        public long UID;
        [SerializeField]
        public int ModelId;
        [SerializeField]
        public string Name;
    }

    public HeroBaseData heroData;
    public int UID = 0;
    public string ResName;
    public int UpStep = 0;
    public string Name = "";
    public int PerEquipID = -1;
    public int PerEquipScore = -1;
    public string GuildName = "";
    public int nConfigId = -1;
    public string playerNameBg;
    public int nobilityLv = 0;
    public int rankTitle = 0;

    public long AccountId = -1;
    public int nNpcId = -1;
}

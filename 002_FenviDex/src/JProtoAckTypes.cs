// Reply types named by [JProtoAttr] on the JNetClient handlers. Their handlers read the body
// field by field from JEvent.Read(), so these types carry no fields of their own.

public class DimensionBroadcastList_ACK { }
public class GuildGetSignInfo_ACK { }
public class GuildMapEnter_ACK { }
public class GuildMapGetAward_ACK { }
public class GuildMapGetInfo_ACK { }
public class GuildMapGetTopList_ACK { }
public class GuildMapHeroRevive_ACK { }
public class GuildMapOpen_ACK { }
public class GuildMapWarEnd_ACK { }
public class GuildMapWarStart_ACK { }
public class PostListReceipt_ACK { }
public class PremDimPullList_ACK { }
public class QuestGuideFinish_ACK { }
public class QuestList_ACK { }
public class QuestReward_ACK { }
public class ShopBuy_ACK { }
public class ShopList_ACK { }
public class ShopRefreshBuy_ACK { }
public class SkillPointBuy_ACK { }
public class Story_Update_ACK { }
public class SweepDunAdvFinish_ACK { }
public class SweepDunEliteFinish_ACK { }
public class SweepLabyrinthFinish_ACK { }
public class TeamBossGetInfos_ACK { }
public class TeamBossGetRandomAward_ACK { }
public class TopbarNewCheck_ACK { }
public class UnitCreate_ACK { }
public class UnitExpPotion_ACK { }
public class UnitGrowth_ACK { }
public class VIPProductBuy_ACK { }

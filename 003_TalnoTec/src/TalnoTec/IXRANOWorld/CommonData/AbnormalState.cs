using TalnoTec.IXRANOWorld.Elements;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// Ailments a unit can carry. Values are stored and compared as integers, so existing numbers
    /// must stay fixed; append new kinds before Max.
    /// </summary>
    public enum AbnormalState
    {
        None = 0,
        /// <summary>
        /// No ailment: the unit view's name for None.
        /// </summary>
        AS_Normal = None,
        /// <summary>
        /// 恐惧
        /// </summary>
        Fear = 1,

        /// <summary>
        /// 冰冻
        /// </summary>
        Freeze = 2,

        /// <summary>
        /// 感电
        /// </summary>
        Shocked = 3,

        /// <summary>
        /// 捆绑
        /// </summary>
        Rope = 4,

        /// <summary>
        /// 麻痹
        /// </summary>
        Paralyzed = 5,

        /// <summary>
        /// 眩晕
        /// </summary>
        Stun = 6,

        /// <summary>
        /// 疾病
        /// </summary>
        Disease = 7,

        /// <summary>
        /// 燃烧
        /// </summary>
        Burn = 8,

        /// <summary>
        /// 中毒
        /// </summary>
        Poison = 9,

        /// <summary>
        /// 流血
        /// </summary>
        Bleeding = 10,

        /// <summary>
        /// 混乱
        /// </summary>
        Confus = 11,

        /// <summary>
        /// 强制眩晕
        /// </summary>
        PerfectStun = 12,

        /// <summary>
        /// 被镇压
        /// </summary>
        Overwhelm = 13,
        /// <summary>
        /// 弱化
        /// </summary>
        Daze = 14,

        
        /// <summary>
        /// Max is one past the last ailment and serves as a count or array bound, so it must stay
        /// last.
        /// </summary>
        Max,
    }
}

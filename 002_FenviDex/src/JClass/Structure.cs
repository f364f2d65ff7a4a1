/*
 * Base class whose virtual Serialize and Deserialize over a JEventBuff do nothing and report
 * success. A drop-item record with type, config ID and counts derives from it.
 */
using JEvtSys;
namespace JClass
{
	public class Structure  
	{
		public Structure()
		{
		}
		/// <summary>
		/// Subclasses override these to write or read their fields.
		/// </summary>
		public virtual bool Serialize(JEventBuff jEvt)
		{
			return true ;
		}
		public virtual bool Deserialize(JEventBuff jEvt)
		{
			return true  ;
		}
	}




    public class JNewCommonItemInfo : Structure
        {
            public short DropType;//掉落类型
            public int ItemConfigId;//物品的配置ID
            public int ItemNum;//物品数量
            public int AddNum;//item里面已经拥有的数量
            public JNewCommonItemInfo()
            {
                DropType = 0; ItemConfigId = 0 ; ItemNum = 0;
            }
            
            /// <summary>
            /// Copies three fields from info; a null info throws a NullReferenceException.
            /// </summary>
            public JNewCommonItemInfo(JNewCommonItemInfo info)
            {//拷贝构造函数
                DropType = info.DropType;
                ItemConfigId = info.ItemConfigId;
                ItemNum = info.ItemNum;
            }

        }

}

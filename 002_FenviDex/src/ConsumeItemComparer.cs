/*
 * Orders consume items by grade, lower grades first, and within the same grade by type, higher
 * types first. Both grade and type are read from the consume-item config by item ID, and equal
 * grade and type compare as zero.
 */
using System.Collections.Generic;

public class ConsumeItemComparer : IComparer<JClass.JConsumeItemInfo>
{
	public ConsumeItemComparer()
	{
	}
	public int Compare(JClass.JConsumeItemInfo s1, JClass.JConsumeItemInfo s2)
	{
		FastBuf.ConsumeItem_config info1 = ConfigMgr.getInstance().getByEntry <FastBuf.ConsumeItem_config> (s1.m_sConsumeItemID);
		FastBuf.ConsumeItem_config info2 = ConfigMgr.getInstance().getByEntry <FastBuf.ConsumeItem_config> (s2.m_sConsumeItemID);
		if (info1.Grade < info2.Grade)
		{
			return -1;
		}
		else if (info1.Grade > info2.Grade)
		{
			return 1;
		}
		else
		{
			if (info1.Type > info2.Type)
			{
				return -1;
			}
			else if (info1.Type < info2.Type)
			{
				return 1;
			}
		}
		return 0;
	}
}

/*
 * Holds one Type, which is supplied through the constructor and can be replaced through its
 * setter.
 */
using System;

namespace JDRModel.EditorAttributes
{
    public class TimeLinePropertyAttribute
    {
        public TimeLinePropertyAttribute(Type type)
        {
            PropertyType = type;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Type PropertyType { get; set; }
    }
}

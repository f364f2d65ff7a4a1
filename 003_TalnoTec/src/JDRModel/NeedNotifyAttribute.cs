/*
 * Attribute that records a notify Type, a list of field names, and the name of an index field. The
 * short constructor fills the index field name with "Index".
 */
using System;

namespace JDRModel
{
    public class NeedNotifyAttribute : Attribute
    {
        /// <summary>
        /// When no field names are passed, params gives FieldNames an empty array rather than null.
        /// </summary>
        public NeedNotifyAttribute(Type notifyType, params string[] fNames)
            : this("Index", notifyType, fNames)
        {
        }

        public NeedNotifyAttribute(string indexFieldName, Type notifyType, params string[] fNames)
        {
            NotifyType = notifyType;
            FieldNames = fNames;
            IndexFieldName = indexFieldName;
        }

        /// <summary>
        /// 需要收到通知的字符段
        /// </summary>
        public string[] FieldNames { get; set; }

        /// <summary>
        /// 通知类型
        /// </summary>
        public Type NotifyType { get; set; }

        /// <summary>
        /// 要进行通知的资源ID
        /// </summary>
        public string IndexFieldName { get; set; }
    }
}

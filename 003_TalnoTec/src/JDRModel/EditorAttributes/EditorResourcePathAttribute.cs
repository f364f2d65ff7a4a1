/*
 * Marker attribute, limited to fields, that carries no data. Its presence is the only information
 * it gives.
 */
using System;

namespace JDRModel.EditorAttributes
{
    /// <summary>
    /// 编辑器用来指明字段是一个资源路径
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EditorResourcePathAttribute : Attribute
    {
        public EditorResourcePathAttribute()
        { }
    }
}

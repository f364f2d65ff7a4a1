/*
 * Marker attribute with no data and no AttributeUsage restriction.
 */
namespace JDRModel.EditorAttributes
{
    /// <summary>
    /// 编辑时的属性面板是否显示此字段
    /// </summary>
    public class HideInEditorAttribute : System.Attribute
    {
        public HideInEditorAttribute()
        { }
    }
}

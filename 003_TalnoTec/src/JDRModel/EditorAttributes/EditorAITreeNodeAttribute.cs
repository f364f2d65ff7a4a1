/*
 * Describes an AI tree node type to the editor, holding its name, its short name, a category flag
 * and an AllowChildType. The node classes pass these in that order, for example "Act" or "Cond" as
 * the short name and a slash path such as "Unit/战斗Action" as the flag.
 */
namespace JDRModel.EditorAttributes
{
    public class EditorAITreeNodeAttribute : System.Attribute
    {
        /// <summary>
        /// When no child setting is given, this overload falls back to AllowChildType.Manay.
        /// </summary>
        public EditorAITreeNodeAttribute(string name, string shortName, string flag)
            : this(name, shortName, flag, AllowChildType.Manay)
        { }

        /// <summary>
        /// 节点的类型
        /// </summary>
        public string Flag { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string ShorName { get; set; }

        /// <summary>
        /// 允许新建的子节点个数
        /// </summary>
        public AllowChildType CanAppendChild { get; set; }

        /// <summary>
        /// The second argument is stored in ShorName. All four values stay settable afterwards.
        /// </summary>
        public EditorAITreeNodeAttribute(string name, string sName, string flag, AllowChildType canAppendChild)
        {
            Name = name;
            ShorName = sName;
            Flag = flag;
            CanAppendChild = canAppendChild;
        }
    }
}

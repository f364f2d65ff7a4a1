/*
 * Gives a field an editor display name and an optional description. The one-argument constructor
 * leaves Description empty, but callers can still set it as a named argument, as
 * FindTargetActionNode and ReleaseSkillActionNode do.
 */
namespace JDRModel.EditorAttributes
{
    /// <summary>
    /// 字段的名称
    /// </summary>
    public class LabelAttribute : System.Attribute
    {
        public LabelAttribute(string displayName, string des)
        {
            DisplayName = displayName;
            Description = des;
        }
        /// <summary>
        /// This overload sets Description to string.Empty rather than null.
        /// </summary>
        public LabelAttribute(string displayName)
            : this(displayName, string.Empty)
        { }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description{ get;set; }

        /// <summary>
        /// 字段的名称
        /// </summary>
        public string DisplayName { get; set; }
    }
}

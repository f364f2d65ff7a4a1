/*
 * Tags a Composite subclass with the data node type it builds; AITreeParse reads this to register
 * parsers.
 */
using System;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree
{
    public class TreeNodeParseAttribute : Attribute
    {
        public TreeNodeParseAttribute(Type paserType)
        {
            ParserType = paserType;
        }
        public Type ParserType { get; set; }
    }
}

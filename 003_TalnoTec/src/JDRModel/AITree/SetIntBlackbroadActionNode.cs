/*
 * Holds the settings of an "Act" node: a key string, an operation mode that starts as Reset, and a
 * value built from 1.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("设置Int黑板值", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class SetIntBlackbroadActionNode : TreeNode
    {
        [Label("查找KEY")]
        public string KeyOfBlackbroad;

        [Label("操作方式")]
        public OperatValueMode OperatMode = OperatValueMode.Reset;

        [Label("设置值")]
        public ValueField valueOfSet = (ValueField)1;

        public SetIntBlackbroadActionNode()
        {
            // Every new node therefore begins with the text "INT_KEY_" as its key, ready to be
            // extended in the editor.
            KeyOfBlackbroad = "INT_KEY_";
        }
    }
}

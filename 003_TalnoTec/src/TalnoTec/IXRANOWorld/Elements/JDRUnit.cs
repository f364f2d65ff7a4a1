/*
 * Declares OnEventHandle, a callback that receives a unit event type from the AI tree model.
 */
namespace TalnoTec.IXRANOWorld.Elements
{
	public delegate void OnEventHandle(JDRModel.AITree.UnitEventType eType);
}

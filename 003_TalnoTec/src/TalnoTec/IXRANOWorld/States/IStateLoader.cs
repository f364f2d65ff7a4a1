/*
 * Declares IStateLoader, whose OnInit receives the WorldState it will drive.
 */
namespace TalnoTec.IXRANOWorld.States
{
    //状态加载器和更新器，负责每种具体状态的驱动和逻辑执行
    public interface IStateLoader
    {
        void OnInit(WorldState world);
    }
}

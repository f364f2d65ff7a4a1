// The team fights' battle scene (BattleTeam: Info.StartBattle loads it for the mine robbery and the
// arena's rounds). Its roots, made in code as Scenes.cs makes the others.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// BattleTeam: the dropped gold's collector (FlyManager), the HUD (SceneInitUI: PageBattleTeam, whose PagePlayTeam holds its own damage
        /// canvas) and the World, which loads the field camera and the fight's field and runs the
        /// two teams' battle (World._start_team).
        /// </summary>
        static void BattleTeam()
        {
            Root<FlyManager>("FlyManager", f => Child(f.gameObject, "Camera").AddComponent<UnityEngine.Camera>());
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.BattleTeam);
            Root<World>("World");
        }
    }
}

// The scenes of the dungeon group (issue 17): the chapter dungeons' fields (Dungeon_config
// Background). Their roots, made in code as Scenes.cs makes the others.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// A chapter dungeon's field (bg_forest, bg_bridge, bg_gate): the tutorial's one-zone level
        /// with two weak enemies on the road and the boss whose death ends the battle.
        /// </summary>
        static void DunField()
        {
            FieldTutorial();
        }
    }
}

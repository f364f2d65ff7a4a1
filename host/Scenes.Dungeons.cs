// The scenes of the dungeon group: the chapter map's scene (DungeonGate) and the chapter
// dungeons' fields (Dungeon_config Background). Their roots, made in code as Scenes.cs makes the others.
using UnityEngine;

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

        /// <summary>
        /// The dungeon gate, where a dungeon's battle returns: its camera (DungeonCamera, with its
        /// light LightEx), the map (Level_Select) with chapter 1's point (DunChapterPoint, its
        /// collider), its baked light, and the page (SceneInitUI: DungeonGate).
        /// </summary>
        static void DungeonGate()
        {
            Root<Camera>("Main Camera", c => { c.tag = "MainCamera"; c.gameObject.AddComponent<DungeonCamera>(); Child(c.gameObject, "LightEx").AddComponent<Light>(); });
            GameObject point = Child(new GameObject("Level_Select"), "Chapter01", false);
            point.AddComponent<SphereCollider>();
            point.AddComponent<DunChapterPoint>().ID = 1;
            point.SetActive(true);
            Root<Light>("Bake Light");
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.DungeonGate);
        }
    }
}

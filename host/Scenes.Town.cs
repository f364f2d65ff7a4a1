// The scenes of the town group: the bridge that loads a heavy scene, the account creation scene,
// the battle scene and the town gates. Their roots, made in code as Scenes.cs makes the others.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The bridge between heavy scenes: the Bridge object, which loads Bridge.scene.</summary>
        static void BridgeScene()
        {
            Root<Bridge>("Bridge");
        }

        /// <summary>Account creation: its camera, the hero spawn point (StartHero) and the page (PageCreateAccount).</summary>
        static void CreateAccount()
        {
            Root<Camera>("Main Camera", c => c.tag = "MainCamera");
            new GameObject("StartHero");
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.CreateAccount);
        }

        /// <summary>
        /// The battle scene: the unit HP bar and damage word canvases the HUD finds by name, the
        /// dropped gold's collector (FlyManager), the HUD (SceneInitUI: PageBattle) and the World,
        /// which loads the field camera and the dungeon's field (its Background) and runs the battle.
        /// </summary>
        static void BattleScene()
        {
            Root<Canvas>("HpCanvas");
            Root<Canvas>("DamageCanvas");
            Root<FlyManager>("FlyManager", f => Child(f.gameObject, "Camera").AddComponent<Camera>());
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.BattleScene);
            Root<World>("World");
        }
    
        /// <summary>
        /// A town gate (day D1 or night N1): its camera, the town UI (SceneInitUI: MainUI, whose
        /// PageGate makes the NPCs of Npcbase_config) and the birth point the player stands at.
        /// </summary>
        static void ContentsGate(SceneInitUI.EnumSceneName gate)
        {
            Root<CityCamera>("Main Camera", c => { c.tag = "MainCamera"; c.gameObject.AddComponent<Camera>(); });
            Root<SceneInitUI>("SceneInitUI", s => s.EScene = gate);
            Root<CityBirthPoint>("CityBirthPoint", b => { b.CameraCenter = true; b.transform.position = new Vector3(0, 0, 0); });
        }

        /// <summary>
        /// The tutorial dungeon's field (Dungeon 8001's Background): the level of Field() as one zone
        /// with no gates, its two weak enemies waiting on the road and the boss whose death ends it.
        /// </summary>
        static void FieldTutorial()
        {
            FieldGrid grid = Field();
            grid.idx_zone = new[] { -1, -1, -1, -1 };
            foreach (FieldEvent e in Object.FindObjectsOfType<FieldEvent>())
                if (e.event_category == FieldEvent.Category.StartHero) e.zone = 0;
                else Object.DestroyImmediate(e.gameObject);
            Enemy("Weak_0", FieldEvent.Enemy.Weak, new Vector3(8, 0, 6), false);
            Enemy("Weak_1", FieldEvent.Enemy.Weak, new Vector3(8, 0, 10), false);
            Enemy("Boss", FieldEvent.Enemy.Boss, new Vector3(11, 0, 8), true);
        }

        static void Enemy(string name, FieldEvent.Enemy enemy, Vector3 at, bool dieForFinish)
        {
            Root<FieldEvent>(name, e =>
            {
                e.event_category = FieldEvent.Category.EnemyWait;
                e.enemy = enemy;
                e.zone = 0;
                e.die_for_finish = dieForFinish;
                e.transform.position = at;
            });
        }
    }
}

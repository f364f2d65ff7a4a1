using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Battle002
{
    public class Battle002Tests : IDisposable
    {
        // The test panel's "Local" button (first target 1001: a monster-camp enemy) starts an
        // in-process EditorGate battle: the level gets one hero and one enemy start point, 003's
        // WorldState runs it through WorldView, and the main hero, driven by its AI tree
        // (DefaultTree: find, approach, attack), walks toward the enemy it targets and starts its
        // attack.
        [Fact]
        public void LocalButton_StartsEditorGateBattle_AndTheMainUnitActs()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Run.Step = 1f / 30f;
            Dispose();
            var hostScenes = EngineLoop.SceneLoaded;
            EngineLoop.SceneLoaded = scene =>
            {
                hostScenes(scene);
                if (scene == "FieldForestRaid3")
                {
                    // the level: its field, the start points
                    Field();
                    StartPoint(FieldEvent.Category.StartHero, new Vector3(4f, 0f, 8f));
                    StartPoint(FieldEvent.Category.StartEnemy, new Vector3(10f, 0f, 8f));
                }
                else if (scene == "FieldCameraRaid")
                {
                    // the camera scene: the main camera with the field camera on it
                    var cam = new GameObject("Main Camera") { tag = "MainCamera" };
                    cam.AddComponent<Camera>();
                    cam.AddComponent<Saturation>();
                    cam.AddComponent<FieldCamera>();
                }
            };
            Scenes.TestPanel();
            StarterGame.enablAI = true;
            EngineLoop.TypeGUI(4, "1001");
            Run.Frame();

            EngineLoop.ClickGUI("Local");
            Assert.True(Run.Until(() => WorldView.S.TickStart && WorldView.S.mainUnitView != null && WorldView.S.mainUnitView.TargetBest != null, TimeSpan.FromSeconds(30)));
            Assert.IsType<EditorGate>(JDRAppliaction.S.Current);
            JDRUnitView hero = WorldView.S.mainUnitView;
            Vector3 start = hero.transform.position;
            Vector3 toEnemy = (hero.TargetBest.transform.position - start).normalized;

            Assert.True(Run.Until(() => WorldView.S.Per.Skills.Values.Any(s => s.ownerIndex == hero.Index), TimeSpan.FromSeconds(30)));
            Assert.True(Vector3.Dot(hero.transform.position - start, toEnemy) > 1f);
        }

        // The road is the field's walkable edge: a unit whose radius crosses it is pushed back
        // inside by the overlap, one that stays clear is left alone.
        [Fact]
        public void FieldRoad_PushesAUnitBackInsideByItsOverlap()
        {
            FieldGrid grid = Field();
            Vector2 push;
            Assert.True(grid.CheckAtRoad(-1, new Vector2(1.2f, 8f), 0.5f, out push));
            Assert.Equal(0.3f, push.x, 3);
            Assert.Equal(0f, push.y, 3);
            Assert.True(grid.CheckAtRoad(-1, new Vector2(8f, 14.8f), 0.5f, out push));
            Assert.Equal(-0.3f, push.y, 3);
            Assert.False(grid.CheckAtRoad(-1, new Vector2(8f, 8f), 0.5f, out push));
        }

        // A level's field: its light, 16 m of flat ground, its road a clockwise square (a point a
        // metre from (1,1) to (15,15)), its detail groups.
        static FieldGrid Field()
        {
            Scenes.Root<FieldLight>("Light", l => l.gameObject.AddComponent<Light>());
            return Scenes.Root<FieldGrid>("Field", g =>
            {
                g.sizeX = g.sizeY = 32;
                g.vertices = new Vector3[32 * 32];
                var road = new System.Collections.Generic.List<Vector2>();
                for (int i = 1; i < 15; i++) road.Add(new Vector2(1, i));
                for (int i = 1; i < 15; i++) road.Add(new Vector2(i, 15));
                for (int i = 15; i > 1; i--) road.Add(new Vector2(15, i));
                for (int i = 15; i > 1; i--) road.Add(new Vector2(i, 1));
                g.roads = road.ToArray();
                new GameObject("ObjLow").transform.SetParent(g.transform, false);
                new GameObject("ObjHigh").transform.SetParent(g.transform, false);
            });
        }

        // the config tables of both parts load again from the next test's data
        public void Dispose()
        {
            ConfigMgr.getInstance().Reset();
            TalnoTec.IXRANOWorld.CommonData.ConfigMgr.getInstance().Reset();
        }

        static void StartPoint(FieldEvent.Category category, Vector3 pos)
        {
            var go = new GameObject(category.ToString());
            go.transform.position = pos;
            go.AddComponent<FieldEvent>().event_category = category;
        }
    }
}

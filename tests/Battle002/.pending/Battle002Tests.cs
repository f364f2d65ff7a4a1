using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Battle002
{
    // Waits in .pending: the battle view (WorldView, JDRUnitView, EditorGate ...) is still in
    // LeftOut.props (it compiles under FenviDexAll once the other areas' last errors are gone), and
    // Tests.csproj needs a reference to host/Host.csproj. The data it needs is shipped (Unit_config
    // rows for heroes 1-3, their action and basic attack, "DefaultTree" in aitrees_package). Run by
    // hand the battle starts (TickStart, main unit view, EditorGate); the last assert still fails:
    // the hero's AI tree does not move it yet (its walk branch reads the view's facing).
    public class Battle002Tests
    {
        // The test panel's "Local" button starts an in-process EditorGate battle (as StarterGame
        // does): the field scene is given one hero start point and one enemy start point, the
        // loader builds 003's WorldState through WorldView, and after some frames the main hero,
        // driven by its AI tree, has left its start point.
        [Fact]
        public void LocalButton_StartsEditorGateBattle_AndTheMainUnitActs()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Run.Step = 1f / 30f;
            var hostScenes = EngineLoop.SceneLoaded;
            EngineLoop.SceneLoaded = scene =>
            {
                hostScenes(scene);
                if (scene == "FieldForestRaid3")
                {
                    // the level: its light, the field with its low and high detail groups, the start points
                    Scenes.Root<FieldLight>("Light", l => l.gameObject.AddComponent<Light>());
                    Scenes.Root<FieldGrid>("Field", g =>
                    {
                        g.sizeX = g.sizeY = 2;
                        g.vertices = new Vector3[4];
                        new GameObject("ObjLow").transform.SetParent(g.transform, false);
                        new GameObject("ObjHigh").transform.SetParent(g.transform, false);
                    });
                    StartPoint(FieldEvent.Category.StartHero, new Vector3(0f, 0f, 0f));
                    StartPoint(FieldEvent.Category.StartEnemy, new Vector3(6f, 0f, 0f));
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
            Run.Frame();

            EngineLoop.ClickGUI("Local");
            Assert.True(Run.Until(() => WorldView.S.TickStart && WorldView.S.mainUnitView != null, TimeSpan.FromSeconds(60)));
            Assert.IsType<EditorGate>(JDRAppliaction.S.Current);
            Vector3 start = WorldView.S.mainUnitView.transform.position;

            Run.Frames(90);
            Assert.NotEqual(start, WorldView.S.mainUnitView.transform.position);
        }

        static void StartPoint(FieldEvent.Category category, Vector3 pos)
        {
            var go = new GameObject(category.ToString());
            go.transform.position = pos;
            go.AddComponent<FieldEvent>().event_category = category;
        }
    }
}

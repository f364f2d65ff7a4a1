using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Battle002
{
    // Waits in .pending: the battle view (WorldView, JDRUnitView, EditorGate ...) is still in
    // LeftOut.props, and the run needs shipped battle data (Unit_config rows for heroes 1-4 and
    // their skills and actions, the "DefaultTree" AI tree in AITrees_package) that Data/ lacks.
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
                if (scene != "FieldForestRaid3") return;
                StartPoint(FieldEvent.Category.StartHero, new Vector3(0f, 0f, 0f));
                StartPoint(FieldEvent.Category.StartEnemy, new Vector3(6f, 0f, 0f));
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

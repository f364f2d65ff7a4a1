using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Battle002
{
    [Collection("JNetClient")]
    public class Battle002Tests : IDisposable
    {
        // The test panel's "Local" button (first target 1001: a monster-camp enemy) starts an
        // in-process EditorGate battle: on the host's level (a hero and an enemy start point) 003's
        // WorldState runs it through WorldView, and the main hero, driven by its AI tree
        // (DefaultTree: find, approach, attack), walks toward the enemy it targets and starts its
        // attack.
        [Fact]
        public void LocalButton_StartsEditorGateBattle_AndTheMainUnitActs()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Run.Step = 1f / 30f;
            Dispose();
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

            // its hit (hero_atk's timeline makes the hit effect) lowers the enemy's HP
            JDRUnitView enemy = hero.TargetBest;
            int hp = enemy.HP;
            Assert.True(Run.Until(() => enemy.HP < hp, TimeSpan.FromSeconds(10)));
        }

        // The road is the field's walkable edge: a unit whose radius crosses it is pushed back
        // inside by the overlap, one that stays clear is left alone.
        [Fact]
        public void FieldRoad_PushesAUnitBackInsideByItsOverlap()
        {
            FieldGrid grid = Scenes.Field();
            Vector2 push;
            Assert.True(grid.CheckAtRoad(-1, new Vector2(1.2f, 8f), 0.5f, out push));
            Assert.Equal(0.3f, push.x, 3);
            Assert.Equal(0f, push.y, 3);
            Assert.True(grid.CheckAtRoad(-1, new Vector2(8f, 14.8f), 0.5f, out push));
            Assert.Equal(-0.3f, push.y, 3);
            Assert.False(grid.CheckAtRoad(-1, new Vector2(8f, 8f), 0.5f, out push));
        }

        // the config tables of both parts load again from the next test's data
        public void Dispose()
        {
            ConfigMgr.getInstance().Reset();
            TalnoTec.IXRANOWorld.CommonData.ConfigMgr.getInstance().Reset();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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

        // A looping instance of an effect leaves the template's tracks as they are: a later
        // one-shot instance of the same template ends its short track (a: 0.5 s) while its longer
        // one (b: 2 s) still runs, where the looping instance plays the short one again.
        [Fact]
        public void EffectTemplate_LoopingInstance_LeavesALaterOneShotInstanceEnding()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Run.Step = 1f / 30f;
            Dispose();
            JDRModel.JDRResourceManager.SetLoader(new BattleServer.FileLoader(Run.ShippedData));
            EffectSys.EffManager mgr = Scenes.Root<EffectSys.EffManager>("effectmanager", m =>
            {
                m.effect = Resources.Load("Effect/Prefab/Effect") as GameObject;
                m.prefab = new GameObject[10];
                m.prefab[9] = Resources.Load("Effect/Prefab/EffChild") as GameObject;
            });
            Run.Frame();
            try
            {
                var template = new EffectSys.EffTemplate("loop_test", "<Effect><Empty name=\"a\"/><Empty name=\"b\"/>" +
                    "<AniPosX><Option target=\"a\"/><Key time=\"0\" x=\"0\"/><Key time=\"0.5\" x=\"1\"/></AniPosX>" +
                    "<AniPosX><Option target=\"b\"/><Key time=\"0\" x=\"0\"/><Key time=\"2\" x=\"1\"/></AniPosX></Effect>");
                EffectSys.Effect looping = mgr.AddEffect(null, Vector3.zero, true, template);
                EffectSys.Effect once = mgr.AddEffect(null, Vector3.zero, false, template);
                Run.Frames(30);
                Assert.True(looping.GetChild("a").gameObject.activeSelf);
                Assert.False(once.GetChild("a").gameObject.activeSelf);
                Assert.True(once.GetChild("b").gameObject.activeSelf);
            }
            finally
            {
                mgr.RemoveAll();
                UnityEngine.Object.DestroyImmediate(mgr.gameObject);
            }
        }

        // A Combat party's battle is a Combat world (its team start and the Combat map name), a
        // labyrinth field whose dungeon id has no dungeon row still gives its field's name, and a
        // unit id with no unit or monster row has no enabled skill list.
        [Fact]
        public void World_CombatPartyIsACombatWorld_AndALabyrinthFieldWithNoDungeonRowHasItsName()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Dispose();
            JDRModel.JDRResourceManager.SetLoader(new BattleServer.FileLoader(Run.ShippedData));
            World.partyType = PartyType.Combat;
            World world = Scenes.Root<World>("World");
            try
            {
                Assert.Equal(World.Type.Combat, world.eWorldType);

                world.eWorldType = World.Type.LabyrinthField;
                Info.lbyFieldProg.m_sLbyID = -1;
                Info.curSelectedDunID = -12345;
                Assert.Equal("-1", world.cur_dungeon_name);
                Assert.Null(ConfigMgrHelper.GetEnableSkillList(-12345, 0));
            }
            finally
            {
                World.partyType = PartyType.Battle;
                UnityEngine.Object.DestroyImmediate(world.gameObject);
            }
        }

        // While the fight has not begun, a frame pushes each buff's start on by the time passed
        // since the last frame once, however many units are on the field.
        [Fact]
        public void World_BeforeTheFight_PushesEachBuffStartOnOnceAFrame()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")), true);
            Dispose();
            JDRModel.JDRResourceManager.SetLoader(new BattleServer.FileLoader(Run.ShippedData));
            World world = Scenes.Root<World>("World");
            var idle = new GameObject("idle");
            idle.SetActive(false);
            try
            {
                typeof(World).GetField("update_function", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(world, null);
                World.cam = idle.AddComponent<FieldCamera>();
                UnitBattle hero = idle.AddComponent<UnitBattle>();
                World.listAllUnit.Add(hero);
                World.listAllUnit.Add(idle.AddComponent<UnitBattle>());
                var buff = (Buff)RuntimeHelpers.GetUninitializedObject(typeof(Buff));
                buff.uid = 1;
                buff.target = hero;
                buff.timeLength = -1f;
                hero.dicBuffs.Add(buff.uid, buff);
                ((System.Collections.Generic.Dictionary<int, Buff>)typeof(World).GetField("dicBuff", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world)).Add(buff.uid, buff);

                World.timeBattleStart = Time.timeSinceLevelLoad - 1f;
                typeof(World).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(world, null);
                Assert.Equal(1f, buff.timeToStart, 3);
            }
            finally
            {
                World.cam = null;
                World.timeBattleStart = 0f;
                World.listAllUnit.Clear();
                UnityEngine.Object.DestroyImmediate(idle);
                UnityEngine.Object.DestroyImmediate(world.gameObject);
            }
        }

        // the config tables of both parts load again from the next test's data
        public void Dispose()
        {
            ConfigMgr.getInstance().Reset();
            TalnoTec.IXRANOWorld.CommonData.ConfigMgr.getInstance().Reset();
        }
    }
}

/*
 * Runs the battle code against in-memory data. The static constructor fills the shared
 * TestLoader's Files with tab rows built by Row, AI trees built by Node and Child, and event and
 * effect XML. NewBattle resets ConfigMgr and installs that loader. Battle queues unit spawns, then
 * Start builds a WorldState over them, and each Tick advances the view's clock and then the state.
 * The tests read Loader.Units in the order the Unit calls were made, so index 0 is the first unit
 * queued. Some tests skip the world and drive tree parsing, effect templates or slash-capsule hits
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreMath;
using EngineCore.Simulater;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using Xunit;

/// <summary>
/// The battle logic run through its own code: AI trees parsed from XML, a world built from
/// config rows, skills that hit through effect templates, buffs, targeting.
/// </summary>
[Collection("JNetClient")]
public class TalnoTecTests
{
    /// <summary>
    /// Declares the xsi prefix that Node's xsi:type attribute uses to name the concrete node class.
    /// </summary>
    const string Xsi = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";

    static string Node(string type, string guid, string body = "", string childs = "")
    {
        // Child XML goes inside <childs>, ahead of the node's own fields; Node("X", "g") gives an
        // empty <childs></childs>.
        return "<TreeNode " + Xsi + " xsi:type=\"" + type + "\"><guid>" + guid + "</guid><childs>" + childs + "</childs>" + body + "</TreeNode>";
    }

    static string Child(string xml)
    {
        // Drops the namespace declaration so the node can sit nested; its xsi:type then resolves
        // through the declaration on the outer root node.
        return xml.Replace(" " + Xsi, "");
    }

    /// <summary>
    /// A tab row of n cells, "0" where no cell is given.
    /// </summary>
    static string Row(int n, params object[] cells)
    {
        // Cells are index/value pairs: Row(4, 1, "x", 3, 2) gives "0\tx\t0\t2". An odd pair count
        // or an index outside 0..n-1 throws.
        var row = Enumerable.Repeat("0", n).ToArray();
        for (int i = 0; i < cells.Length; i += 2)
            row[(int)cells[i]] = cells[i + 1].ToString();
        return string.Join("\t", row);
    }

    static string UnitRow(int id, string tree)
    {
        // UnitID, Attr 1 (physic), AtkId, Res, ActionID, radius 50 cm, AiTree, DungeonAi.
        return Row(69, 0, id, 14, 1, 17, "101", 28, "hero", 29, "act", 46, "-1", 47, 50, 59, tree, 60, tree);
    }

    /// <summary>
    /// A single loader that every test shares; its Files map holds the text that each resource path
    /// returns.
    /// </summary>
    static readonly TestLoader Loader = new TestLoader();

    /// <summary>
    /// Runs once, before the first test, so every battle reads these same rows and XML.
    /// </summary>
    static TalnoTecTests()
    {
        var f = Loader.Files;
        // Unit 1 runs atk_tree and casts on its own; unit 2 runs idle_tree and never casts.
        f["Configs/Unit_config.tsv.bytes"] = UnitRow(1, "atk_tree") + "\n" + UnitRow(2, "idle_tree") + "\n";
        f["Configs/UnitAction_config.tsv.bytes"] = Row(24, 0, "act", 1, 3, 15, 0.3, 19, "");
        // Basic attack 101: physic, ratio 1, no added damage, no cooldown, timeline atk_test.
        f["Configs/UnitSkill_config.tsv.bytes"] = Row(41, 0, 101, 3, 1, 14, 1, 18, "-1", 26, 1, 30, "atk_test", 34, "-1", 35, -1);
        f["Configs/static_var_config.tsv.bytes"] = Row(145);
        // The only static value the damage formula needs here, as an id, key and value row.
        f["Configs/StaticInfo_config.tsv.bytes"] = "1\tMinDamageRatio\t0.1\n";
        // Buff 500: 3 s, stacks to 2, +10 Critical per stack.
        f["Configs/MagicEffect_config.tsv.bytes"] = Row(46, 0, 500, 1, "crit", 3, "", 4, 3, 9, 2, 11, "none",
            12, (int)LJAttrTypeEnum.Critical, 14, 10, 18, 1, 22, -1, 32, -1, 43, -1, 44, "", 45, -1);
        f["AITrees/atk_tree.xml"] = Node("ReleaseSkillActionNode", "atk",
            "<ValueOf>TreeNodeConfigValue</ValueOf><SkillID>101</SkillID><faceToTarget>false</faceToTarget>");
        // Only writes a blackboard key, which leaves a unit on this tree passive unless an
        // operation is requested.
        f["AITrees/idle_tree.xml"] = Node("SetIntBlackbroadActionNode", "idle", "<KeyOfBlackbroad>idle</KeyOfBlackbroad>");
        // The cmd0 of the time-0 key names hit_test, the effect file set up below.
        f["Unit/Event/atk_test.xml"] = "<Event><Key time=\"0\" key=\"make_eff\" cmd0=\"hit_test\"/><Key time=\"1\" key=\"nothing\"/></Event>";
        // The effect's event track sets a sphere of radius 2 around the caster and hits with force 1.
        f["Effect/Template/LogicXml/hit_test.xml"] = "<Effect><Empty name=\"core\"/><AniEvent>" +
            "<Key time=\"0.1\" key=\"set_sphere\" val0=\"2\"/><Key time=\"0.1\" key=\"hit\" val0=\"1\" val1=\"0\"/></AniEvent></Effect>";
    }

    /// <summary>
    /// A fluent builder: Unit calls queue spawns, and they must come before Start, which hands the
    /// loader holding them to the new WorldState.
    /// </summary>
    class Battle
    {
        public readonly TestWorldView View = new TestWorldView();
        public readonly TestStateLoader Loader = new TestStateLoader();
        public WorldState State;
        /// <summary>
        /// A cast of State.Perception, which throws if the perception is some other type.
        /// </summary>
        public WorldPerception Per { get { return (WorldPerception)State.Perception; } }

        /// <summary>
        /// The unit stands on the z axis at the given distance from the origin, facing forward,
        /// AI-controlled, so two units at 0 and 1.5 are 1.5 apart.
        /// </summary>
        public Battle Unit(long account, int unitId, float z, JDRUnit.CampType camp)
        {
            // Deferred: this runs against the perception only once the world is built.
            Loader.Spawns.Add(per =>
            {
                var info = new JUnitInfo();
                info.m_sUnitID = (short)unitId;
                info.m_byUnitGrade = 1;
                // Network scale (x1000): attack 100, defence 20, max HP 1000.
                info.Attrs[(int)LJAttrTypeEnum.AtkAll] = 100000;
                info.Attrs[(int)LJAttrTypeEnum.DefencePhysic] = 20000;
                info.Attrs[(int)LJAttrTypeEnum.MaxHP] = 1000000;
                return per.AddUnit(account, 1, "", "", info, new GVector3(0f, 0f, z), GVector3.forward, camp, JDRUnit.ControlBy.AI);
            });
            // Returns the builder so Unit and Start calls chain.
            return this;
        }

        /// <summary>
        /// Init comes before Start, and the world starts at the view clock's current time.
        /// </summary>
        public Battle Start()
        {
            State = new WorldState(View, Loader);
            State.Init();
            State.Start(View.Clock.Now);
            return this;
        }

        /// <summary>
        /// At the default 0.05 s, 20 ticks make one simulated second.
        /// </summary>
        public void Tick(float dt = 0.05f)
        {
            // The clock is stepped first, so GState.Tick sees the advanced time.
            View.Clock.Step(dt);
            GState.Tick(State, View.Clock.Now);
        }
    }

    static Battle NewBattle()
    {
        // Clears the config singleton left by an earlier test before the next battle reads its
        // configs.
        TalnoTec.IXRANOWorld.CommonData.ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(Loader);
        return new Battle();
    }

    [Fact]
    public void AiTreeFromXmlRunsTheBranchItsConditionPicks()
    {
        string xml = Node("TreeNodeSelector", "root", "",
            Child(Node("TreeNodeSequence", "seq", "",
                Child(Node("CampareIntBlackbroadActionNode", "cmp", "<campareType>Equal</campareType><valueOfKey>mode</valueOfKey><compareValue><type>Fixed</type><min>1</min><max>1</max></compareValue>")) +
                Child(Node("SetIntBlackbroadActionNode", "a", "<KeyOfBlackbroad>picked</KeyOfBlackbroad><valueOfSet><type>Fixed</type><min>1</min><max>1</max></valueOfSet>")))) +
            Child(Node("SetIntBlackbroadActionNode", "b", "<KeyOfBlackbroad>picked</KeyOfBlackbroad><valueOfSet><type>Fixed</type><min>2</min><max>2</max></valueOfSet>")));
        var tree = XmlParser.DeSerialize<TreeNode>(xml);

        // Mode 1 passes the compare, so the sequence sets picked to 1. Mode 0 fails it, so the
        // selector falls through to b and sets 2.
        foreach (var mode in new[] { 1, 0 })
        {
            // A new root for each mode, so a picked value from the previous pass cannot carry
            // over.
            var root = new AITreeRoot();
            root.InitTree(new TestClock(), null, AITreeParse.CreateFrom(tree), tree);
            root.SetValue("mode", mode);
            root.Tick();
            Assert.Equal(mode == 1 ? 1 : 2, root.GetInt("picked"));
        }
    }

    [Fact]
    public void SkillHitLowersTargetHpByTheDamageFormula()
    {
        // The target stands 1.5 away, inside the hit sphere of radius 2.
        var b = NewBattle().Unit(1, 1, 0f, JDRUnit.CampType.Camp1).Unit(2, 2, 1.5f, JDRUnit.CampType.Camp2).Start();
        var target = b.Loader.Units[1];
        float before = target.hp;
        // At most 100 ticks, or 5 simulated seconds, stopping at the first recorded hit.
        for (int i = 0; i < 100 && b.View.HitDamage.Count == 0; i++)
            b.Tick();

        Assert.NotEmpty(b.View.HitDamage);
        // atk 100, def 20, MinDamageRatio 0.1: 100 * 0.1 + (100 - 20) * 0.9 = 82, revised by +-5%.
        float dealt = before - target.hp;
        // The bounds come to 77.9 through 86.1.
        Assert.InRange(dealt, 82f * 0.95f, 82f * 1.05f);
        // The view records each hit rounded up: a drop of 81.3 HP shows as 82.
        Assert.Equal((int)Math.Ceiling(dealt), b.View.HitDamage[0]);
        Assert.Equal(JDRUnit.State.Pain, target.state);
    }

    [Fact]
    public void AttackKeyOperationOfThePlayPageAttacksThroughTheControl()
    {
        // Unit 2 runs an idle tree, so only the requested operation (the Z key's) can make it attack.
        var b = NewBattle().Unit(1, 2, 0f, JDRUnit.CampType.Camp1).Unit(2, 2, 1.5f, JDRUnit.CampType.Camp2).Start();
        var attacker = b.Loader.Units[0];
        // Unit 1 spawned on unit 2's idle tree, so this request is the only source of an attack.
        b.Per.RequestOperation(attacker.Index, JDRUnit.PlayerOperation.e_Normal_attack, GVector3.forward);
        for (int i = 0; i < 100 && b.View.HitDamage.Count == 0; i++)
            b.Tick();

        Assert.NotEmpty(b.View.HitDamage);
        Assert.Equal(JDRUnit.State.Pain, b.Loader.Units[1].state);
    }

    [Fact]
    public void BuffStacksToItsLimitAndExpires()
    {
        var b = NewBattle().Unit(2, 2, 0f, JDRUnit.CampType.Camp1).Start();
        var unit = b.Loader.Units[0];
        // Three adds against a stack limit of 2.
        for (int i = 0; i < 3; i++)
            b.Per.AddBuff(500, unit, unit, 1, 1, true);

        Assert.Equal(2, b.Per.GetBuffStackForUnit(unit.Index, 500));
        // Two stacks give 20 Critical points, read as a ratio of 0.2.
        Assert.Equal(0.2f, unit.critical_ratio, 3);

        // 70 ticks are 3.5 s, past the buff's 3 s duration.
        for (int i = 0; i < 70; i++)
            b.Tick();
        Assert.Equal(0, b.Per.GetBuffStackForUnit(unit.Index, 500));
        Assert.Equal(0f, unit.critical_ratio, 3);
    }

    [Fact]
    public void BuffStackNodeComparesTheStackCountAgainstItsValue()
    {
        var b = NewBattle().Unit(2, 2, 0f, JDRUnit.CampType.Camp1).Start();
        var unit = b.Loader.Units[0];
        // Two adds leave the stack at exactly 2, the value each check below is compared with.
        b.Per.AddBuff(500, unit, unit, 1, 1, true);
        b.Per.AddBuff(500, unit, unit, 1, 1, true);

        // Stack 2: Geater than 1 and Less than 3 hold, Geater than 3 and Less than 1 do not.
        foreach (var check in new[] { Tuple.Create("Geater", 1, 1), Tuple.Create("Less", 3, 1), Tuple.Create("Geater", 3, 2), Tuple.Create("Less", 1, 2) })
        {
            // Picked reads 1 only when the stack check holds; otherwise the selector falls to b
            // and sets 2.
            string xml = Node("TreeNodeSelector", "root", "",
                Child(Node("TreeNodeSequence", "seq", "",
                    Child(Node("CheckBuffStackActionNode", "chk", "<checkTarget>Owner</checkTarget><buffID>500</buffID><campareValue><type>Fixed</type><min>" + check.Item2 +
                        "</min><max>" + check.Item2 + "</max></campareValue><campareType>" + check.Item1 + "</campareType>")) +
                    Child(Node("SetIntBlackbroadActionNode", "a", "<KeyOfBlackbroad>picked</KeyOfBlackbroad><valueOfSet><type>Fixed</type><min>1</min><max>1</max></valueOfSet>")))) +
                Child(Node("SetIntBlackbroadActionNode", "b", "<KeyOfBlackbroad>picked</KeyOfBlackbroad><valueOfSet><type>Fixed</type><min>2</min><max>2</max></valueOfSet>")));
            var tree = XmlParser.DeSerialize<TreeNode>(xml);
            var root = new AITreeRoot();
            // The unit is passed as the tree's owner, so the Owner check target reads its stacks.
            root.InitTree(new TestClock(), unit, AITreeParse.CreateFrom(tree), tree);
            root.Tick();
            Assert.Equal(check.Item3, root.GetInt("picked"));
        }
    }

    [Fact]
    public void EffectObjectTurnsByItsRotAngleAboutItsAxis()
    {
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml("<Effect><Empty name=\"a\" rot_angle=\"90\" rot_axis_y=\"1\"/><Empty name=\"b\" rot_angle=\"60\" rot_axis_x=\"1\" rot_axis_y=\"1\"/></Effect>");
        var template = new JDREffectTemplate("rot_test", doc);
        foreach (var obj in template.listObj)
        {
            // The expected rotation turns about the declared axis by rot_angle: "a" 90 degrees
            // about up, "b" 60 degrees about (1, 1, 0).
            GVector3 axis = obj.name == "a" ? GVector3.up : new GVector3(1f, 1f, 0f);
            float angle = obj.name == "a" ? 90f : 60f;
            // Whatever euler the template derived must turn forward to the same vector as the
            // axis-angle rotation, within 0.001.
            GVector3 turned = CoreMath.GQuaternion.Euler(obj.euler) * GVector3.forward;
            GVector3 wanted = CoreMath.GQuaternion.AxisAngle(angle, axis) * GVector3.forward;
            Assert.True(GVector3.Distance(turned, wanted) < 0.001f, obj.name + ": " + turned + " " + wanted);
        }
    }

    [Fact]
    public void TargetOutOfRangeIsNotCollected()
    {
        var b = NewBattle().Unit(1, 2, 0f, JDRUnit.CampType.Camp1).Unit(2, 2, 3f, JDRUnit.CampType.Camp2).Start();
        var owner = b.Loader.Units[0];
        // The enemy is 3 away, so a range of 5 returns it and a range of 2 returns null.
        Assert.Same(b.Loader.Units[1], b.Per.CollectTargets(owner, 0, 5f));
        Assert.Null(b.Per.CollectTargets(owner, 0, 2f));
    }

    [Fact]
    public void SlashFallingShortOfTheTopSphereMisses()
    {
        // A flat slash 0.6 above the top sphere's centre (r 1) cuts it in a circle of radius 0.8
        // whose nearest point is 4.2 away: a reach of 4.1 misses, 4.3 hits.
        var c = new EngineCore.Capsule(new GVector3(0f, 0f, 5f), new GVector3(0f, 2f, 5f), 1f);
        GVector3 pos, dir;
        Assert.False(EngineCore.Hit.IsHitSlashCapsule(new EngineCore.Slash(new GVector3(0f, 2.6f, 0f), GVector3.up, new GVector3(0f, 0f, 4.1f), 30f), c, out pos, out dir));
        Assert.True(EngineCore.Hit.IsHitSlashCapsule(new EngineCore.Slash(new GVector3(0f, 2.6f, 0f), GVector3.up, new GVector3(0f, 0f, 4.3f), 30f), c, out pos, out dir));
        // The hit point lies on the cut circle at z 4.2, level with the slash origin.
        Assert.Equal(4.2f, GVector3.Distance(pos, new GVector3(0f, 2.6f, 0f)), 3);
    }

    [Fact]
    public void UnknownTreeNodeAbortsTheTreeBuild()
    {
        // EventNode is a tree node type no runtime node is registered for.
        var tree = XmlParser.DeSerialize<TreeNode>(Node("TreeNodeSequence", "s", "", Child(Node("EventNode", "e"))));
        // Assert.Throws matches only the exact Exception type, not a subclass.
        var e = Assert.Throws<Exception>(() => AITreeParse.CreateFrom(tree));
        // The message must name the node type that had no runtime node.
        Assert.Contains("EventNode", e.Message);
    }
}

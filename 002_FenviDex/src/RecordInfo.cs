using System.Collections.Generic;
using UnityEngine;
using JEvtSys;

/// <summary>
/// A battle recording of the old (World) battle, and its playback. Watcher makes one when a
/// fight starts (DoStart takes the units, the sides and the scene from World), every action and
/// hit buffer broadcast or received goes in through RecordTo with the time since the start, and
/// End writes it all into one JEventBuff for the server.
///
/// As a replay (Watcher.replay) it gives World the recorded scene, sides and units, and Play,
/// called every frame, hands each recorded buffer whose time has come to Watcher.RecvAction, which
/// reads its own header (action, hit or emoticon) exactly as for a live one.
///
/// version is the format being read or written; readers of action buffers check it (2 added the
/// buff grade and elapsed time).
/// </summary>
public class RecordInfo
{
    public const int VERSION_CURRENT = 2;
    public static int version = VERSION_CURRENT;

    class Action
    {
        public float time;
        public ushort tag;
        public List<byte> data;
    }

    public string map = string.Empty;
    public string nickEnemy = string.Empty;
    public float hpRatio_battleType = 1f;
    /// <summary>Net uids of the heroes, the main hero first.</summary>
    public List<string> heroes = new List<string>();
    public List<string> enemies = new List<string>();
    /// <summary>Other players' groups, flat: each main unit followed by heroExCnt[i] members.</summary>
    public List<string> heroEx = new List<string>();
    public List<int> heroExCnt = new List<int>();
    public Dictionary<string, UnitRecordInfo> dicUnits = new Dictionary<string, UnitRecordInfo>();

    List<Action> actions = new List<Action>();
    bool recording;
    float timeToStart;
    float timePlayStart = -1f;
    int idxPlay;

    /// <summary>Starts recording: takes the scene, the sides and every unit of World.single as they are now.</summary>
    public void DoStart()
    {
        version = VERSION_CURRENT;
        World world = World.single;
        map = world.cur_dungeon_name;
        hpRatio_battleType = (float)world.battletype_hpRatio;

        heroes.Clear();
        if (World.mainHero)
            heroes.Add(World.mainHero.GetNetCharUID());
        _add_uids(heroes, world.heroes);

        enemies.Clear();
        _add_uids(enemies, world.enemies);
        // Only the mine robbery, the mode that sends its record, knows the other player's nick.
        nickEnemy = world.eWorldType == World.Type.MineRob ? Info.mineRobEnemyNick : string.Empty;

        heroEx.Clear();
        heroExCnt.Clear();
        for (int i = 0; i < World.mainHeroEx.Count && i < world.heroesEx.Count; i++)
        {
            heroEx.Add(World.mainHeroEx[i].GetNetCharUID());
            _add_uids(heroEx, world.heroesEx[i]);
            heroExCnt.Add(world.heroesEx[i].Length);
        }

        dicUnits.Clear();
        foreach (var pair in world.dicCharUID)
            dicUnits[pair.Key] = new UnitRecordInfo(pair.Value);

        actions.Clear();
        timeToStart = Time.timeSinceLevelLoad;
        recording = true;
    }

    static void _add_uids(List<string> list, UnitBattle[] units)
    {
        if (units == null)
            return;
        foreach (UnitBattle unit in units)
            if (unit)
                list.Add(unit.GetNetCharUID());
    }

    /// <summary>Keeps a copy of one action buffer, stamped with the time since DoStart. Ignored before DoStart and after End.</summary>
    public void RecordTo(List<byte> data, ushort tag)
    {
        if (!recording)
            return;
        actions.Add(new Action { time = Time.timeSinceLevelLoad - timeToStart, tag = tag, data = new List<byte>(data) });
    }

    /// <summary>Stops recording and writes the whole record; a record never started gives null.</summary>
    public JEventBuff End()
    {
        if (!recording)
            return null;
        recording = false;

        var buff = new JEventBuff();
        buff.Put(VERSION_CURRENT).Put(map).Put(nickEnemy).Put(hpRatio_battleType)
            .Put(heroes).Put(enemies).Put(heroEx).Put(heroExCnt);
        buff.Put(dicUnits.Count);
        foreach (var pair in dicUnits)
        {
            buff.Put(pair.Key);
            pair.Value.ToStream(buff);
        }
        buff.Put(actions.Count);
        foreach (Action action in actions)
            buff.Put(action.time).Put(action.tag).Put(action.data);
        return buff;
    }

    /// <summary>
    /// Replays every recorded buffer that is due: time runs from the first call. Buffers are
    /// handed on in the order they were recorded.
    /// </summary>
    public void Play()
    {
        if (timePlayStart < 0f)
            timePlayStart = Time.timeSinceLevelLoad;
        float now = Time.timeSinceLevelLoad - timePlayStart;
        while (idxPlay < actions.Count && actions[idxPlay].time <= now)
        {
            Watcher.RecvAction(new List<byte>(actions[idxPlay].data));
            idxPlay++;
        }
    }
}

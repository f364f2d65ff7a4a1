/*
 * Handles the named events that skill animations fire on World. _init_event binds each event name
 * to a handler. Each handler reads flags (key.Contains), numbers (key.values) and command strings
 * (key.cmds) from the EventKey, and uses them to drive hits, buffs, camera, audio, charging and
 * looping animations. EventHit is the main path: it tests the attacker's collider against world
 * objects and then against units on one side, and passes the touched points to ProcessHit. It then
 * plays local feedback and, when Watcher is active, packs the result into a message that is
 * recorded and broadcast. EventMaintain and ActivateMaintainDelayed share each unit's
 * isMaintainAni flag to keep an animation looping backwards until an exit rule fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using Proto;
using EffectSys;

public partial class World : MonoBehaviour
{
  #region 构建碰撞块信息, 碰撞到的全部对象
  /// <summary>
  /// Runs when a "hit" event fires on an effect object. It returns early when appreciate_complete
  /// is set, when SelfIndexInAni gives 0xFF, when the effect has no owning unit, or when Watcher
  /// does not let this client process the attacker.
  /// </summary>
  private void EventHit(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    if (appreciate_complete)
    {
      return;
    }

    byte aniCreated = key.SelfIndexInAni(effAni);
    if (aniCreated == 0xFF)
    {
      return;
    }

    Effect effSelf = transUnit.GetComponent<Effect>();
    if (effSelf == null || effSelf.transUnit == null)
    {
      return;
    }

    UnitBattle battleAtk = effSelf.transUnit.GetComponent<UnitBattle>();
    if (!Watcher.IsEnableProcess(battleAtk.uid))
    {
      return;
    }

    // Kept on World so other members can read it; FlyToOri starts its coroutine with this value
    // rather than with its own parameter.
    m_attacker = battleAtk; // 攻击者

    // The index advances only on a miss or when OnHit returns false. When OnHit returns true, the
    // same index is tested again, so the loop ends only if that call shrinks listGameObj or stops
    // the entry from matching.
    for (int i = 0; i < listGameObj.Count;)
    {
      Vector3 pos_out, tour_out;
      if (listGameObj[i].canHit(battleAtk) && Hit.IsHit(listGameObj[i].GetCapsule(), out pos_out, out tour_out))
      {
        if (!listGameObj[i].OnHit(battleAtk, listGameObj[i]))
        {
          ++i;
        }
      }
      else
      {
        ++i;
      }
    }

    List<UnitBattle> listHitMem = new List<UnitBattle>();
    bool flag_group_hit_friendly = key.Contains("friendly");
    // XOR picks the side. A friendly attacker without the "friendly" flag gives true ^ false =
    // true, so listEnemyZone. With the flag it gives true ^ true = false, so listFriendly. A
    // non-friendly attacker without the flag also gets listFriendly.
    bool isEnemySide = battleAtk.friendly ^ flag_group_hit_friendly;
    if (isEnemySide)
    {
      listHitMem.AddRange(listEnemyZone);
    }
    else
    {
      listHitMem.AddRange(listFriendly);
    }

    // hit_chunk is only OR'ed with extra bits after this call: consume-one, def and change-hp
    // below.
    BuildHitChunk(key);
    Dictionary<UnitBattle, List<HitPosInfo>> dicPos = new Dictionary<UnitBattle, List<HitPosInfo>>(); // 能碰到的对象, 加上位置结果
    bool flag_use_target = key.Contains("use_tar");
    bool flag_no_myself = key.Contains("no_myself");
    bool flag_only_stand = key.Contains("only_stand");
    foreach (var item in listHitMem) // 判定
    {
      if (item.summoned) // 召唤物不会被碰
      {
        continue;
      }
      // God-mode units are skipped only for hostile hits; a "friendly" group hit still reaches
      // them.
      if (item.IsGodMode() && !flag_group_hit_friendly)
      {
        continue;
      }
      if (flag_no_myself && item.uid == battleAtk.uid)
      {
        continue;
      }
      if (flag_use_target && effSelf.transTarget != item.transform)
      {
        continue;
      }
      if (flag_only_stand)
      {
        if (item.cat == UnitBase.AniCat.Down || item.cat == UnitBase.AniCat.Die)
        {
          continue;
        }
      }
      // 碰撞点收集
      var listPos = new List<HitPosInfo>();
      // Every bound of the unit is tested. Each touching bound adds one HitPosInfo and stamps
      // last_time_hit with unscaled time, so a unit touched on two bounds enters dicPos with two
      // entries.
      foreach (var bb in item.listBound)
      {
        Vector3 pos_out, tour_out;
        if (Hit.IsHit(bb.GetCapsule(), out pos_out, out tour_out))
        {
          listPos.Add(new HitPosInfo(pos_out, tour_out));
          bb.last_time_hit = Time.unscaledTime;
        }
      }
      if (listPos.Count > 0)
      {
        dicPos.Add(item, listPos);
      }
    }
    // No unit was touched, so no feedback, buff handling or network message follows.
    if (dicPos.Count <= 0)
    {
      return;
    }

    bool flag_hit_buff = false;
    bool flag_def_buff = false;
    bool isForRaid = grid.for_raid;
    float hrt_dmg = 0f;
    float hrt_heal = 0f;
    if (effSelf.template.consumeOne)
    {
      hit_chunk |= hit_chunk_consume_one;
    }

    // ProcessHit turns the touched units into listPainer. Through the ref arguments it reports
    // whether a hit buff or a def buff happened, and it totals the damage and heal amounts used
    // for the popup and the message.
    listPainer = ProcessHit(dicPos, battleAtk, (byte)effSelf.aniCreated, isForRaid, key, effSelf, ref flag_hit_buff, ref flag_def_buff, ref hrt_dmg, ref hrt_heal);
    isMyPain = false;
    // isMyPain is set when this client's main hero is among the painers; together with btn_atk it
    // gates the camera quake.
    foreach (var item in listPainer)
    {
      if (item.uidNetChar == mainHero.GetNetCharUID())
      {
        isMyPain = true;
        break;
      }
    }

    bool btn_atk = (battleAtk == mainHero);
    float duration_quake = Watcher.ExtractRate(hit_data_quake);

    // When neither flag is set, the light, hit pause, combo, quake, sound, popup and message steps
    // are all skipped.
    if (!flag_hit_buff && !flag_def_buff)
    {
      return;
    }

    // ltEvent is stored by EventAddLight with "attach_hit", so that light plays only once a hit
    // lands.
    if (ltEvent != null)
    {
      AddLightEvent(ltEvent);
    }

    if (flag_hit_buff)
    {
      battleAtk.recent_hit_ani_uid = battleAtk.ani_uid;
      // The hit pause is skipped when the no-delay bit is set or hit_rack is false.
      if ((hit_chunk & hit_chunk_no_delay) == 0 && hit_rack)
      {
        AddTimerEventDelay(0f, 0.03f, 0.05f, 0.05f);
      }
      if (PagePlayAtk.obj && mainHero == battleAtk && (hit_chunk & hit_chunk_no_combo) == 0)
      {
        PagePlayAtk.obj.AddCombo();
      }
    }

    // A def result sets the def bit and uses a longer last delay value (0.2 instead of 0.05). It
    // also replaces the quake, which otherwise plays only when this client's hero attacked or was
    // hit.
    if (flag_def_buff)
    {
      hit_chunk |= hit_chunk_def;
      AddTimerEventDelay(0f, 0.03f, 0.05f, 0.2f);
    }
    else if (duration_quake > 0f)
    {
      if (btn_atk || isMyPain)
      {
        cam.StartQuake(duration_quake);
      }
    }

    PlayHitSound();

    // HP 飘字
    if (PagePlay.obj && (hrt_dmg + hrt_heal) != 0)
    {
      // Setting the change-hp bit makes the message carry the attacker's HP rate and the total.
      // The popup shows the ceiling of the sum, so -12.3 shows as -12. It is placed half the
      // attacker's height above its local position.
      hit_chunk |= hit_chunk_change_hp;
      Vector3 pos = battleAtk.transform.localPosition;
      pos.y += battleAtk.height * 0.5f;
      PagePlay.obj.AddDamage(pos, Mathf.CeilToInt(hrt_dmg + hrt_heal), battleAtk.friendly, false, false, false, false);
    }

    if (listPainer.Count <= 0)
    {
      return;
    }

    bool sendVIP = false;
    if (Watcher.activated && listPainer.Count > 0)
    {
      // The message id is Watcher.MakeSendID() offset by action_hit.
      ushort msgid = (ushort)(Watcher.MakeSendID() + Watcher.action_hit);
      JEvtSys.JEventBuff buff = new JEvtSys.JEventBuff();
      // HIT_CHUNK, ANI_CREATE, EFF_NAME, HIT_FILTER, ANI_DEFAULT, ANI_CMD, HIT_DATA, UID_ATk, UID_Consume, CUR_SKILL, COUNT_PAINER
      buff.Put(msgid).Put(hit_chunk).Put((byte)effSelf.aniCreated).Put(effSelf.eff_name).Put(effSelf.filter).Put(effAni.default_name).Put(aniCreated).Put(hit_data_slow).Put(hit_data_quake).Put(hit_data_eff)
          .Put(battleAtk.GetNetCharUID()).Put(effSelf.consume_uid).Put((byte)battleAtk.CurSkillEnergy).Put((byte)listPainer.Count);
      // The layout is fixed: the header fields above, then the HP block only when the change-hp
      // bit is set, then one block per painer. A reader must follow the same order and use the
      // same bits to know which optional fields follow.
      if ((hit_chunk & hit_chunk_change_hp) != 0)
      {
        buff.Put(Watcher.CompressHPRate(battleAtk.GetCurHPRate())).Put((short)Mathf.CeilToInt(hrt_dmg + hrt_heal));
      }
      foreach (var item in listPainer)
      {
        buff.Put(item.uidNetChar).Put(item.energy).Put(item.option).Put(item.dmg).Put(item.hp_rate).Put(item.jump)
          .Put(item.unit_pos[0]).Put(item.unit_pos[1]).Put(item.unit_pos[2])
          .Put(item.hit_pos[0]).Put(item.hit_pos[1]).Put(item.hit_pos[2])
          .Put(item.hit_dir[0]).Put(item.hit_dir[1]).Put(item.hit_dir[2]).Put(item.hit_push);
        // Buff id, skill, level and grade are written only for painers whose option has the
        // success-buff bit.
        if ((item.option & WorldData.Painer.option_success_buff) != 0)
        {
          buff.Put(item.idBuff).Put(item.idSkill).Put(item.skill_lv).Put(item.grade);
        }
        // A painer that died forces this message to be sent as VIP.
        if ((item.option & WorldData.Painer.option_die) != 0)
        {
          sendVIP = true;
        }
      }
      // If more than 0.05 s of unscaled time has passed since the last VIP send, this one is sent
      // as VIP too. For example, last 10.00 and now 10.06 sends VIP and stores 10.06.
      if (timeToReliableHit + 0.05f < Time.unscaledTime) // 保险措施
      {
        sendVIP = true;
      }

      if (sendVIP)
      {
        timeToReliableHit = Time.unscaledTime;
      }
      if (Watcher.record != null)
      {
        // The same bytes are recorded before broadcasting, whether or not a client exists.
        Watcher.record.RecordTo(buff.m_listBuff, Watcher.action_hit);
      }
      if (Watcher.client != null)
      {
        Watcher.BroadCastHit(buff, sendVIP, sendVIP);
      }
    }
  }
  #endregion

  #region 飞回攻击者身边
  /// <summary>
  /// The effect is parented to the attacker, and its local position is set to the world offset from
  /// attacker to unit, so it starts near the unit. FlyingToOri then tracks it by uid.
  /// </summary>
  private void FlyToOri(UnitBattle attacker, UnitBattle unit, string hit_data_flyto_ori_eff)
  {
    Effect eff1 = EffManager.single.Add(hit_data_flyto_ori_eff, attacker.transform);
    eff1.transform.localPosition = unit.transform.position - attacker.transform.position;
    StartCoroutine(FlyingToOri(m_attacker, unit.transform.position, eff1.uid)); // 效果结束监听
  }

  /// <summary>
  /// Each frame it moves the effect and checks three exits. If the effect is gone or inactive, it
  /// stops. If the attacker is null, dying or at hp 0, it removes the effect. If the effect is
  /// within 1 of its parent, it removes it and applies two buffs to the attacker.
  /// </summary>
  System.Collections.IEnumerator FlyingToOri(UnitBattle attacker, Vector3 unitpos, int uid)
  {
    while (true) // 飞回怪物脚底
    {
      Effect eff1 = EffectSys.EffManager.single.Get(uid);
      if (eff1 == null || !eff1.isActiveAndEnabled)
        break;
      if (attacker == null || attacker.cat == UnitBase.AniCat.Die || attacker.hp <= 0f)
      {
        EffectSys.EffManager.single.RemoveEff(eff1.uid);
        yield break;
      }
      Vector3 tarPos = new Vector3(attacker.transform.position.x, attacker.transform.position.y - 0.5f, attacker.transform.position.z);
      // The direction is taken from the fixed start position unitpos, not from the effect's
      // current position.
      Vector3 dir = tarPos - unitpos;

      // localPosition is measured from the parent set in FlyToOri, so its magnitude is the
      // distance to that parent.
      float distance = (eff1.transform.localPosition).magnitude;
      if (distance < 1f)
      {
        EffectSys.EffManager.single.RemoveEff(eff1.uid);
        // hit_data_flyto_ori_eff1 is a 1-based skill slot: a value of 2 reads skill_info[1] and
        // m_listSkillLv[1]. A negative stored level falls back to the level derived from the
        // unit's experience.
        UnitSkill_config skill_cfg = attacker.skill_info[hit_data_flyto_ori_eff1 - 1];
        int cb_skillLv = attacker.unitInfo.m_listSkillLv[hit_data_flyto_ori_eff1 - 1];
        if (cb_skillLv < 0)
        {
          cb_skillLv = (byte)ConfigMgrHelper.GetUnitLv((int)attacker.unitInfo.m_nUnitExp);
        }
        byte cb_grade = (byte)attacker.unitInfo.m_byUnitGrade;
        List<short> magicidList = ConfigMgrHelper.GetSkillMagicEffect(skill_cfg);
        short magic_id1 = magicidList[0];
        // The first buff uses magic entry 0 of slot eff1's skill, and the second uses entry 1 of
        // slot eff2's skill. Both use the attacker as source and target.
        Hit_2_Buff(magic_id1, attacker, attacker, skill_cfg, (byte)cb_skillLv, cb_grade, false);

        skill_cfg = attacker.skill_info[hit_data_flyto_ori_eff2 - 1];
        cb_skillLv = attacker.unitInfo.m_listSkillLv[hit_data_flyto_ori_eff2 - 1];
        if (cb_skillLv < 0)
        {
          cb_skillLv = (byte)ConfigMgrHelper.GetUnitLv((int)attacker.unitInfo.m_nUnitExp);
        }
        cb_grade = (byte)attacker.unitInfo.m_byUnitGrade;
        magicidList = ConfigMgrHelper.GetSkillMagicEffect(skill_cfg);
        short magic_id2 = magicidList[1];
        Hit_2_Buff(magic_id2, attacker, attacker, skill_cfg, (byte)cb_skillLv, cb_grade, false);
        break;
      }
      // The step is a fixed 0.2 per frame, not scaled by delta time, so flight speed follows frame
      // rate.
      float dis = 0.2f;
      // 持续向攻击者飞
      eff1.transform.position += dir.normalized * dis;

      yield return null;
    }
    yield return null;
  }
  #endregion

  #region 事件处理
  /// <summary>
  /// Unregisters each key collected in event_keys.
  /// </summary>
  private void _destroy_event()
  {
    foreach (var item in event_keys)
    {
      EventSys.EventKey.UnregisterRunable(item);
    }
  }

  /// <summary>
  /// Ends the backward loop. The "life_timer" flag also sets stop_life_timer on the unit.
  /// </summary>
  void _ExitEventMaintain(UnitBattle unit, EventSys.EventKey key)
  {
    if (key.Contains("life_timer"))
    {
      unit.stop_life_timer = true;
    }

    unit.isMaintainAni = false;
  }

  /// <summary>
  /// Each string is the event name that animation keys use to reach the handler bound beside it.
  /// </summary>
  public void _init_event()
  {
    RegisterEvent("make_eff", EventMakeEffect);

    RegisterEvent("life_eff", EventLifeEffect);

    RegisterEvent("rec_eff", EventRecordEffect);

    RegisterEvent("trans_eff", EventTransEffect);

    RegisterEvent("consume_eff", EventConsumeEffect);

    RegisterEvent("next_atk", EventNextAttack);

    RegisterEvent("push", EventPush);

    RegisterEvent("trace", EventTrace);

    RegisterEvent("cam_mode", EventCamMode); // 设置地图机位

    RegisterEvent("timer", EventTimer);

    RegisterEvent("charge", EventCharge);

    RegisterEvent("set_mode", EventSetMode);

    RegisterEvent("snap_shot", EventSnapShot);

    RegisterEvent("free_move", EventFreeMove);

    RegisterEvent("set_slash", EventSetSlash);

    RegisterEvent("set_sphere", EventSetSphere);

    RegisterEvent("set_cylinder", EventSetCapsule);

    RegisterEvent("add_light", EventAddLight);

    RegisterEvent("add_buff", EventAddBuff);

    RegisterEvent("hit", EventHit);

    RegisterEvent("maintain", EventMaintain);

    RegisterEvent("life_time", EventLifeTime);

    RegisterEvent("audio", EventAudio);

    RegisterEvent("add_ctrl", EventAddCtrl);

    RegisterEvent("end", EventEnd);

    RegisterEvent("show_shadow", EventShowShadow);
  }

  /// <summary>
  /// With "from_eff", the unit and animation category come from the effect's owner; otherwise they
  /// come from the unit on trans and its current category.
  /// </summary>
  void EventAddBuff(Transform trans, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle battle = null;
    UnitBase.AniCat aniCreated = UnitBase.AniCat.None;

    Effect eff1 = null;
    if (key.Contains("from_eff"))
    {
      eff1 = trans.GetComponent<Effect>();
      aniCreated = eff1.aniCreated;
      battle = eff1.transUnit.GetComponent<UnitBattle>();
    }
    else
    {
      battle = trans.GetComponent<UnitBattle>();
      aniCreated = battle.cat;
    }

    if (!Watcher.IsEnableProcess(battle.uid)) // 控制 AI
    {
      return;
    }

    // The skill slot is the category's offset from Charge1, so Charge1 gives 0 and a value two
    // above Charge1 gives 2. Offsets outside skill_info are logged and dropped.
    int skillIdx = ((int)aniCreated - (int)UnitBase.AniCat.Charge1);
    if (skillIdx < 0 || skillIdx > battle.skill_info.Count - 1)
    {
      GameDebug.LogError("Not found skill info from buff");
      return;
    }
    UnitSkill_config skill_cfg = battle.skill_info[skillIdx];
    byte cb_skillLv = 1;
    List<int> unitSkill = ConfigMgrHelper.GetUnitSKill(battle.info);
    byte cb_grade = 1;
    // A hero reads its level from m_listSkillLv at the position of SkillID in its skill list,
    // keeping 1 when that position is missing. A non-hero uses the level from experience and grade
    // 1.
    if (battle.IsHero)
    {
      int skill_uid = unitSkill.IndexOf(skill_cfg.SkillID);
      if (skill_uid >= 0 && battle.unitInfo.m_listSkillLv.Count > skill_uid)
      {
        cb_skillLv = battle.unitInfo.m_listSkillLv[skill_uid];
      }
      cb_grade = (byte)battle.unitInfo.m_byUnitGrade;
    }
    else
    {
      cb_skillLv = (byte)ConfigMgrHelper.GetUnitLv((int)battle.unitInfo.m_nUnitExp);
    }

    // values[0] selects which magic effect of the skill to apply, defaulting to 0; an index
    // outside the list only logs a warning.
    int magicPart = key.values.Length > 0 ? (int)key.values[0] : 0;
    List<short> magicidList = ConfigMgrHelper.GetSkillMagicEffect(skill_cfg);
    if (magicPart < 0 || magicPart > magicidList.Count - 1)
    {
      GameDebug.LogWarning("Not found magic idx(" + magicPart + ") from skill");
      return;
    }
    short magic_id = magicidList[magicPart];
    MagicEffect_config magic_cfg = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(magic_id);
    if (magic_cfg == null)
    {
      return;
    }
    if (battle.buffVal != null)
    {
      cb_skillLv += (byte)battle.buffVal[97];
    }
    battle._world.General_Add_Buff(magic_id, cb_skillLv, cb_grade, battle, battle, magic_cfg, (byte)magicPart);

    // Only part 0 shows the buff description, so a multi-part skill shows one message unless
    // "hide_desc" is set.
    if (magicPart == 0)
    {
      if (!key.Contains("hide_desc"))
      {
        Info.ShowBuffMessage(battle, (JDict.SkillType)skill_cfg.Type, cb_skillLv, cb_grade, magicidList);
      }
    }
  }

  /// <summary>
  /// Needs at least three values. With "attach_hit" the light waits for the next landing hit in
  /// EventHit; otherwise it plays now.
  /// </summary>
  void EventAddLight(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    if (key.Contains("attach_hit"))
    {
      ltEvent = new LightEvent(key.values[0], key.values[1], key.values[2]);
    }
    else
    {
      AddLightEvent(key.values[0], key.values[1], key.values[2]);
    }
  }

  void EventAudio(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    // The minimum distance defaults to 1 when no value is given.
    float min_dis = key.values == null || key.values.Length < 1 ? 1f : key.values[0];
    string res_name = key.cmds[0];
    // "head_res" prefixes the unit's resUnit and "head_body" prefixes its Body; either one plays
    // nothing for sheep or missing units, and "head_body" also plays nothing when Body is empty.
    if (key.Contains("head_res"))
    {
      UnitBase battle = transUnit.GetComponent<UnitBase>();
      if (battle == null || battle.sheep)
      {
        return;
      }
      res_name = battle.resUnit + "_" + res_name;
    }
    else if (key.Contains("head_body"))
    {
      UnitBase battle = transUnit.GetComponent<UnitBase>();
      if (battle == null || battle.sheep)
      {
        return;
      }
      string body = battle.info.Body;
      if (string.IsNullOrEmpty(body))
      {
        return;
      }
      res_name = body + "_" + res_name;
    }
    else if (key.Contains("rand_ex"))
    {
      // Range(0, 2) returns 0 or 1, so "slash" plays as "slashex" about half the time.
      int rand_sound = UnityEngine.Random.Range(0, 2);
      if (rand_sound == 0)
        res_name += "ex";
    }
    ContainerSys.SoundContainer.single.Play(res_name, min_dis, key.Contains("in_mute"));
  }

  //机位变更
  void EventCamMode(Transform trans, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    // "fadeout" needs no unit and returns at once.
    if (key.Contains("fadeout"))
    {
      cam.FadeOut(FieldCamera.Mode.Charge, key.values[0]);
      return;
    }

    UnitBattle unit = trans.GetComponent<UnitBattle>();
    if (unit == null)
      return;
    FieldCamera.Mode mode = FieldCamera.Mode.Charge;
    Transform tar = null;
    // Zoom only affects the main hero: "stop" ends the zoom, and otherwise values[0] and values[1]
    // start it.
    if (key.cmds[0] == "zoom")
    {
      if (mainHero == unit)
      {
        if (key.Contains("stop"))
        {
          cam.EndZoom();
        }
        else
        {
          cam.StartZoom(key.values[0], key.values[1]);
        }
      }
      return;
    }
    else if (key.cmds[0] == "charge")
    {
      // The charge mode aims at the main hero's best target, whichever unit fired the event.
      if (mainHero.tarBest == null)
        return;
      tar = mainHero.tarBest.transform;
    }
    else if (key.cmds[0] == "scrolled")
    {
      if (unit.summoned && (unit.state == UnitBattle.State.TagIn))
      {
        return;
      }
      if (!key.Contains("no_angle"))
      {
        unit.ResetAngle(cam.angRaid);
        unit.speed_angle = 0f;
      }
      mode = FieldCamera.Mode.Scrolled;
      // values[2..4] give the scroll position; values[0] and values[1] are passed to StartSpecial
      // below.
      cam.sc_pos = new Vector3(key.values[2], key.values[3], key.values[4]);
    }
    else if (key.cmds[0] == "static")
    {
      mode = FieldCamera.Mode.Static;
    }
    else if (key.cmds[0] == "blocking")
    {
      if (unit != mainHero)
      {
        return;
      }
      // Blocking is handled for the main hero only; "start" and "end" are read as named values
      // into the camera's extras.
      cam.StartSpecial(FieldCamera.Mode.Blocking, null, 0f, key.values[0], key.values[1], key.values[2]);
      if (key.Contains("start"))
      {
        cam.start_extra = key.GetValue("start");
        cam.end_extra = key.GetValue("end");
      }
      return;
    }
    // The other modes change the camera only when this unit is the camera's current target.
    if (unit.transform != cam.target)
    {
      return;
    }
    cam.StartSpecial(mode, tar, 0f, key.values[0], key.values[1]);
  }

  void EventAddCtrl(Transform trans, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle unit = trans.GetComponent<UnitBattle>();
    if (!unit)
      return;
    if (key.Contains("only_summoned") && !unit.summoned)
      return;
    if (key.Contains("only_ctrl_by_user") && unit.control_by != UnitBattle.ControlBy.User)
      return;
    if (key.Contains("only_enable_process") && !Watcher.IsEnableProcess(unit.uid))
      return;
    // Only "UnitCtrlTrace" creates a controller; any other name adds nothing. The new controller
    // keeps the unit and key.
    UnitCtrl ctrl = null;
    if ("UnitCtrlTrace" == key.cmds[0])
    {
      ctrl = trans.gameObject.AddComponent<UnitCtrlTrace>();
    }
    if (ctrl == null)
      return;
    ctrl.owner = unit;
    ctrl.key = key;
  }

  void EventCharge(Transform trans, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle battle = trans.GetComponent<UnitBattle>();
    if (!battle)
      return;
    float max_time = key.values[0];
    // Charge1..Charge4 map to the matching button state, so Charge3 gives ButtonState.Charge1 + 2;
    // any other category gives None.
    battle.btnCharge = ((int)battle.cat >= (int)UnitBase.AniCat.Charge1 && (int)battle.cat <= (int)UnitBase.AniCat.Charge4) ? UnitBattle.ButtonState.Charge1 + ((int)battle.cat - (int)UnitBase.AniCat.Charge1) : UnitBattle.ButtonState.None;
    // "no_sound" pushes the charge sound time to 1 s past the end of the charge window.
    battle.timeChargeSound = key.Contains("no_sound") ? Time.unscaledTime + max_time + 1f : 0f; // 蓄力无声音 Switch
    battle.timeStartCharge = key.time;
    // The charge window runs from key.time to key.time + values[0]. The max power is values[1] -
    // 1, so 3 gives 2.
    battle.timeEndCharge = battle.timeStartCharge + max_time;
    battle.charge_max_power = key.values[1] - 1f;
    // A positive "use_friend_hp" adds a MaintainUseHP component that keeps draining that amount
    // during the charge.
    float fValueUseHP = key.GetValue("use_friend_hp"); // 是否携带参数: 蓄力持续消耗固定剩余 HP
    if (fValueUseHP > 0f)
    {
      var use = battle.gameObject.AddComponent<JDRAI.MaintainUseHP>();
      use.reduce_hp = fValueUseHP;
      use.owner = battle;
    }

    if (battle == mainHero)
    {
      if (PagePlayAtk.obj)
      {
        PagePlayAtk.obj.StartCharge();
      }
    }

    // On clients that do not process this unit, the charge ends at once unless a backward loop is
    // running.
    if (!Watcher.IsEnableProcess(battle.uid) && !battle.isMaintainAni) // 持续状态下不要结束(执行人当机了)
    {
      battle.EndCharge(0f); // 超时结束
    }
  }

  void EventConsumeEffect(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    Effect eff = transUnit.GetComponent<Effect>();
    if (eff == null)
      return;
    // Stores the effect uid in the shared World instance's consume list.
    single.listConsumeEff.Add(eff.uid);
  }

  void EventFreeMove(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle unit = transUnit.GetComponent<UnitBattle>();
    if (unit == null)
      return;

    // The values are passed in reverse order: values[1] first, then values[0].
    unit.StartFreeMove(key.values[1], key.values[0]);
  }

  void EventLifeEffect(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle unit = null;
    // "remove" clears the unit's life effects. With "main", it clears those of the group's first
    // member instead, when the group has more than one unit.
    if (key.Contains("remove"))
    {
      unit = transUnit.GetComponent<UnitBattle>();
      if (unit)
      {
        if (key.Contains("main"))
        {
          UnitBattle[] group = GetUnitGroupFullSearch(unit);
          if (group != null && group.Length > 1 && group[0])
          {
            unit = group[0];
          }
        }
        unit.ClearLifeEff(false);
      }
      return;
    }

    Effect eff = transUnit.GetComponent<Effect>();
    if (eff == null)
      return;

    unit = eff.transUnit.GetComponent<UnitBattle>();
    if (unit == null)
      return;

    // Otherwise the effect's uid is tied to its owning unit's life effects.
    unit.listLifeEff.Add(eff.uid);
  }

  void EventLifeTime(Transform trans, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle unit = trans.GetComponent<UnitBattle>();
    if (unit == null)
      return;

    if (key.values.Length < 1)
    {
      return;
    }
    unit.StartLifeTimer(key.values[0]);
  }

  /// <summary>
  /// Fires each time the key is reached. While looping, a processed, non-summoned, user-controlled
  /// unit leaves the loop on button changes. In Skill1..Skill4, "nor_refresh" exits on release;
  /// otherwise it exits on any press. In Charge1..Charge4, it exits when the button no longer
  /// matches the slot. Other categories exit at once.
  /// </summary>
  void EventMaintain(Transform transUnit, EventSys.EventKey key, int skillIndex, EffAni effAni)
  {
    UnitBattle unit = transUnit.GetComponent<UnitBattle>();
    if (!unit)
      return;

    if (unit.isMaintainAni)
    {
      if (unit.summoned) { }
      else if (Watcher.IsEnableProcess(unit.uid)) // 由 AI 或玩家控制
      {
        if (unit.control_by == UnitBattle.ControlBy.User) // 玩家控制
        {
          // 攻击动作
          if ((int)unit.cat >= ((int)UnitBase.AniCat.Skill1) && (int)unit.cat <= ((int)UnitBase.AniCat.Skill4))
          {
            if (key.Contains("nor_refresh"))
            {
              if (unit.btnState == UnitBattle.ButtonState.None)
              {
                _ExitEventMaintain(unit, key);
                unit.btnState = UnitBattle.ButtonState.None;
              }
            }
            else
            {
              if (unit.btnState != UnitBattle.ButtonState.None)
              {
                _ExitEventMaintain(unit, key);
              }
            }
          }
          else if ((int)unit.cat >= ((int)UnitBase.AniCat.Charge1) && (int)unit.cat <= ((int)UnitBase.AniCat.Charge4))
          {
            if (unit.btnState != UnitBattle.ButtonState.Charge1 + ((int)unit.cat - (int)UnitBase.AniCat.Charge1))
            {
              _ExitEventMaintain(unit, key);
            }
          }
          else
          {
            _ExitEventMaintain(unit, key);
          }
        }

        // "exist_tar" exits when the best target is missing, dead or inactive.
        if (key.Contains("exist_tar"))
        {
          if (unit.tarBest == null || unit.tarBest.Died() || !unit.tarBest.gameObject.activeSelf)
          {
            _ExitEventMaintain(unit, key);
          }
        }
      }

      bool _life_timer = key.Contains("life_timer");
      // "refresh" disables the life-timer exit on clients that do not process the unit.
      if (key.Contains("refresh"))
      {
        if (!Watcher.IsEnableProcess(unit.uid))
        {
          _life_timer = false;
        }
      }
      if (_life_timer)
      {
        // The life-timer exit needs the rate to be exactly 1.
        if (unit.GetLifeTimerRate() == 1f)
        {
          unit.isMaintainAni = false;
        }
      }
    }

    if (!unit.isMaintainAni) // 进入循环条件
    {
      // The loop is entered only with "refresh". A processing client sets the flag one frame later
      // through the coroutine; other clients set it now. While looping, each firing plays the
      // animation backwards by values[0].
      if (key.Contains("refresh"))
      {
        if (Watcher.IsEnableProcess(unit.uid))
        {
          StartCoroutine(ActivateMaintainDelayed(unit.uid));
        }
        else
        {
          unit.isMaintainAni = true;
        }
      }
    }
    else // 不断反向播放
    {
      unit.ReverseAni(key.values[0]);
    }
  }

  /// <summary>
  /// Waits one frame, then sets the flag only if the uid still maps to a live unit in dicUnit.
  /// </summary>
  IEnumerator ActivateMaintainDelayed(int uid)
  {
    yield return null;
    UnitBattle u;
    if (dicUnit.TryGetValue(uid, out u) && u)
    {
      u.isMaintainAni = true;
    }
  }
  #endregion
}

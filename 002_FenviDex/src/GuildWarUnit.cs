/*
 * Places one player's piece on a guild-war grid board and keeps its visuals in step with server
 * updates. Byte grid coordinates map to local positions scaled by 1 + MOVE_RATE, with grid Y
 * mapped to negative Z. SetUnit (own side) and SetEnemyUnit place the piece, build its mesh, chess
 * piece, nickname label and HP gauge, then apply the state. Later updates arrive through
 * RefreshUnit, which either snaps the piece to its cell or starts Move's eased MovePos coroutine.
 * _refresh_state is the hub for state changes, and Update drives the cooldown gauge and keeps the
 * label over the piece. The flags bMoveStart, bMoveArrive, bCreateEff and bAniRecovery link these
 * coroutines to Update.
 */
using JClass;
using JDict;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EffectSys;
using ContainerSys;
using UtilSys;

public class GuildWarUnit : UnitBase
{
    /// <summary>
    /// Passes Info.DicReplacerChess to the base _change_shader; SetUnit and SetEnemyUnit call this
    /// before writing _Color.
    /// </summary>
    public void ChangeShader()
    {
        _change_shader(Info.DicReplacerChess);
    }

    /// <summary>
    /// True only when both stored grid coordinates match the given bytes.
    /// </summary>
    public bool IsComparePos(byte byPosX, byte byPosY)
    {
        if (user.m_byPosX != byPosX)
            return false;
        if (user.m_byPosY != byPosY)
            return false;
        return true;
    }

    public bool IsCompareUID(long nUID)
    {
        return user.m_nUID == nUID;
    }

    /// <summary>
    /// Visibility follows the mesh object alone, so a unit whose "mesh" child was never found
    /// reports hidden.
    /// </summary>
    public bool IsShowUnit()
    {
        if (objMesh == null)
            return false;
        return objMesh.activeSelf;
    }

    /// <summary>
    /// Stores the new record and sets state 1 before moving; MovePos sets state 0 on arrival. For
    /// cell (3,2) the target is x = 3*(1+MOVE_RATE), z = -2*(1+MOVE_RATE), the same mapping used
    /// for instant placement, while y keeps its current value.
    /// </summary>
    public void Move(JGuildWarUser userInfo)
    {
        user = userInfo;
        _refresh_state(1);

        float pos_x = userInfo.m_byPosX;
        float pos_z = userInfo.m_byPosY;

        pos_x *= (1.0f + GuildWarWorld.MOVE_RATE);
        pos_z *= (1.0f + GuildWarWorld.MOVE_RATE) * -1.0f;

        // Only the local player's own piece, matched by both UID and team, gets the cooldown gauge
        // and pulls the board camera to its new cell.
        if (Info.GuildWarManager.ownUser.m_nUID == userInfo.m_nUID && Info.GuildWarManager.ownUser.m_byTeam == userInfo.m_byTeam)
        {
            MakeGauge();

            CameraGuildWar cg = Camera.main.GetComponent<CameraGuildWar>();
            if (cg != null)
            {
                cg.Move(userInfo.m_byPosX, userInfo.m_byPosY);
            }
        }

        StartCoroutine(MovePos(pos_x, pos_z));
    }

    /// <summary>
    /// The position comparisons below read the old record, so they must run before user is replaced
    /// further down.
    /// </summary>
    public void RefreshUnit(JGuildWarUser userInfo, bool bMove)
    {
        if (Info.GuildWarManager.ownUser.m_nUID == userInfo.m_nUID && Info.GuildWarManager.ownUser.m_byTeam == userInfo.m_byTeam)
        {
            // Selection and direction effects stay hidden while moving or in state 4; Update shows
            // them again once the piece has arrived and the cooldown is over.
            bool bShow = true;
            if (bMove == true || userInfo.m_byState == 4)
                bShow = false;
            
            GuildWarWorld.obj.ShowSelectEff(bShow);
            GuildWarWorld.obj.ShowDirEff(bShow);

            // Only a real position change restarts the cooldown with the server's value, which
            // Update then counts down.
            if (user.m_byPosX != userInfo.m_byPosX || user.m_byPosY != userInfo.m_byPosY)
            {
                move_cooltime = userInfo.m_nCoolTime;
            }
        }

        if (user.m_byPosX != userInfo.m_byPosX || user.m_byPosY != userInfo.m_byPosY)
        {
            // With bMove the piece animates through Move, which also sets user and state 1.
            // Otherwise it jumps straight to the cell at height 0.5.
            if (bMove == true)
            {
                Move(userInfo);
            }
            else
            {
                float change_x = userInfo.m_byPosX * (1.0f + GuildWarWorld.MOVE_RATE);
                float off_y = 0.5f;
                float change_z = userInfo.m_byPosY * (1.0f + GuildWarWorld.MOVE_RATE) * -1.0f;
                this.transform.localPosition = new Vector3(change_x, off_y, change_z);
            }
        }

        // Saved before the overwrite so that a change from state 4 to state 0 can be detected.
        byte prev_state = user.m_byState;

        user = userInfo;

        // During a move the incoming state is not applied here, because Move and MovePos set the
        // states.
        if (bMove == false)
        {
            // Leaving state 4 for state 0 clears bCreateEff, so _refresh_state spawns the team
            // effects again, and it empties the cooldown gauge.
            if (prev_state == 4 && userInfo.m_byState == 0)
            {
                bCreateEff = false;
                if(gauge != null)
                    gauge.SetRate(0.0f);
            }

            _refresh_state(userInfo.m_byState);
        }

        // Teammates other than the local player are mirrored onto the minimap at their new cell.
        if (user.m_nUID != Info.GuildWarManager.ownUser.m_nUID && user.m_byTeam == Info.GuildWarManager.ownUser.m_byTeam && PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.RefreshMiniMapAllyUnit(userInfo.m_nUID, userInfo.m_byPosX, userInfo.m_byPosY);
        }
    }

    /// <summary>
    /// Negative effect ids are ignored.
    /// </summary>
    public void RemoveEff(int uid)
    {
        if (uid < 0)
            return;

        EffManager.single.RemoveEff(uid);
    }

    /// <summary>
    /// The label sits under the UI page rather than under this object, so it has to be destroyed
    /// explicitly; OnDestroy calls this.
    /// </summary>
    public void RemoveUnitNick()
    {
        if (rtNick == null)
            return;

        Destroy(rtNick.gameObject);
        rtNick = null;
    }

    /// <summary>
    /// Uses the same grid mapping and facing rule as SetUnit. Mesh and chess follow bActive, the
    /// label is created but its text is not filled, and no light or cooldown is set. Team 1 faces
    /// +90° and any other team faces -90°.
    /// </summary>
    public void SetEnemyUnit(JGuildWarUser userInfo, bool bActive)
    {
        Enemy = true;

        if (GuildWarWorld.obj)
        {
            this.transform.SetParent(GuildWarWorld.obj.transParentUnit);
        }

        JUtil.InitTransform(this.transform);

        float change_x = userInfo.m_byPosX * (1.0f + GuildWarWorld.MOVE_RATE);
        float off_y = 0.5f;
        float change_z = userInfo.m_byPosY * (1.0f + GuildWarWorld.MOVE_RATE) * -1.0f;
        this.transform.localPosition = new Vector3(change_x, off_y, change_z);

        float rotate_y = userInfo.m_byTeam == 1 ? 90.0f : -90.0f;
        this.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, rotate_y, 0.0f));

        user = userInfo;

        ChangeShader();
        _set_shader_col("_Color", GetColor());

        _set_unit_mesh(bActive);
        _set_unit_chess(bActive);
        _set_unit_nick(false);
        // _set_unit_hp finds its bar through rtNick, so it has to follow _set_unit_nick.
        _set_unit_hp();

        _refresh_state(user.m_byState);
    }

    /// <summary>
    /// The cooldown comes from static config by job, and a commander keeps the field's current
    /// value. In state 4 the server's remaining cooldown replaces it, and _refresh_state hands that
    /// value to StartDieView as the death countdown.
    /// </summary>
    public void SetUnit(JGuildWarUser userInfo)
    {
        if (userInfo.m_byJob == (byte)EGWarJob.eScout)
        {
            move_cooltime = ConfigMgrHelper.GetOldStaticConfig("ScoutMoveCooltime");
        }
        else if (userInfo.m_byJob == (byte)EGWarJob.eSoldier)
        {
            move_cooltime = ConfigMgrHelper.GetOldStaticConfig("SoldierMoveCooltime");
        }

        user = userInfo;
        if (userInfo.m_byState == 4)
        {
            move_cooltime = userInfo.m_nCoolTime;
        }

        if (GuildWarWorld.obj)
        {
            this.transform.SetParent(GuildWarWorld.obj.transParentUnit);
        }

        JUtil.InitTransform(this.transform);

        float change_x = userInfo.m_byPosX * (1.0f + GuildWarWorld.MOVE_RATE);
        float off_y = 0.5f;
        float change_z = userInfo.m_byPosY * (1.0f + GuildWarWorld.MOVE_RATE) * -1.0f;
        this.transform.localPosition = new Vector3(change_x, off_y, change_z);

        float rotate_y = userInfo.m_byTeam == 1 ? 90.0f : -90.0f;
        this.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, rotate_y, 0.0f));

        ChangeShader();
        _set_shader_col("_Color", GetColor());

        _set_unit_mesh();
        _set_unit_chess();
        _set_unit_nick();
        _set_unit_hp();

        _refresh_state(userInfo.m_byState);

        // When smog is shown, allies carry a light. The scout gets a larger radius.
        if (GuildWarWorld.obj.show_smog && user.m_byTeam == Info.GuildWarManager.ownUser.m_byTeam)
        {
            trLight = GuildWarWorld.obj.AddLight(this.transform);
            if (user.m_byJob == (byte)EGWarJob.eScout)
            {
                // Scouts get an 11×11 light. Other allies keep the scale AddLight gave them.
                trLight.localScale = new Vector3(11.0f, 11.0f, 1.0f);
            }
        }

        if (user.m_nUID != Info.GuildWarManager.ownUser.m_nUID && user.m_byTeam == Info.GuildWarManager.ownUser.m_byTeam && PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.RefreshMiniMapAllyUnit(userInfo.m_nUID, userInfo.m_byPosX, userInfo.m_byPosY);
        }
    }

    /// <summary>
    /// State 4 overrides any request to show the unit. The mesh, chess piece and label are toggled
    /// together.
    /// </summary>
    public void ShowUnit(bool bShow)
    {
        if (user.m_byState == 4)
            bShow = false;

        if (objMesh != null)
        {
            objMesh.SetActive(bShow);
        }

        if (objChess != null)
            objChess.SetActive(bShow);

        if (rtNick != null)
        {
            rtNick.gameObject.SetActive(bShow);
        }
    }

    protected override void Start()
    {
        // This must be set before base.Start, which presumably reads it. The scout idles with
        // "observe".
        custom_nor_ani = user.m_byJob == (byte)EGWarJob.eScout ? "observe" : "lobby";

        base.Start();

        // Samples the current animation once to pose the model, then disables the component so it
        // stops playing.
        Animation ani = GetComponent<Animation>();
        ani.Sample();
        ani.enabled = false;

        // Raises the core 0.55 in local space before the whole unit is shrunk to 0.8.
        Vector3 vecCorePos = core.localPosition;
        vecCorePos.y += 0.55f;
        core.localPosition = vecCorePos;

        this.transform.localScale = Vector3.one * 0.8f;

        // Kept for Update, which projects the label into the UI camera's space.
        uiCam = PageMgr.GetUICam();
    }

    protected override void Update()
    {
        if (bMoveStart)
        {
            // The countdown runs for the cooldown plus 0.1 s after the move starts. With a
            // cooldown of 5 started at t=10, at t=12 cur_cool is 3: the manager is told 3 and the
            // gauge rate is 3/5 = 0.6.
            if (Time.timeSinceLevelLoad < timeToMoveStart + move_cooltime + 0.1f)
            {
                float cur_cool = timeToMoveStart + move_cooltime - Time.timeSinceLevelLoad;
                // For this check the local player is matched by account UID.
                if (user.m_nUID == Info.jAccountInfo.m_nAccountUID)
                {
                    Info.GuildWarManager.SetOwnUserCoolTime(Mathf.CeilToInt(cur_cool));
                }

                cur_cool /= move_cooltime;
                if (gauge != null)
                {
                    gauge.SetRate(cur_cool);
                }
            }
            else
            {
                bMoveStart = false;
            }
        }

        // Arrival is acted on only after the cooldown ends, so the effects reappear when the
        // player can move again.
        if (bMoveStart == false && bMoveArrive == true)
        {
            if (GuildWarWorld.obj != null)
            {
                if (Info.GuildWarManager.ownUser.m_nUID == user.m_nUID)
                {
                    GuildWarWorld.obj.ShowSelectEff(true);
                    GuildWarWorld.obj.ShowDirEff(true);
                }
                bMoveArrive = false;

            }
        }

        if (Camera.main)
        {
            if (rtNick)
            {
                if (rtNick.gameObject.activeSelf == false)
                    return;
                // A point 2 units above the piece is mapped to the main camera's viewport and then
                // back into the UI camera's world. The label's z is fixed at 100.
                Vector3 pos = this.transform.localPosition + new Vector3(0.0f, 2.0f, 0.0f);
                pos = uiCam.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(pos));
                pos.z = 100.0f;
                rtNick.position = pos;
            }

            if (trLight)
            {
                // Resets the light to 90° about X every frame, so the unit's facing does not turn
                // it.
                trLight.eulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Attaches the named effect to a transform. An empty name returns null and spawns nothing.
    /// </summary>
    EffectSys.Effect _adjust_eff(string eff_name, Transform trans)
    {
        if (string.IsNullOrEmpty(eff_name))
            return null;

        EffectSys.Effect eff = EffManager.single.Add(eff_name, trans, false);
        return eff;
    }

    /// <summary>
    /// Spawns the effect at a fixed point with its height forced to 0.5, so it stays where the
    /// piece was.
    /// </summary>
    EffectSys.Effect _adjust_eff(string eff_name, Vector3 vecPos)
    {
        if (string.IsNullOrEmpty(eff_name))
            return null;

        vecPos.y = 0.5f;
        EffectSys.Effect eff = EffManager.single.Add(eff_name, vecPos);
        return eff;
    }

    /// <summary>
    /// If any unit is below full HP, recovery starts; otherwise the bar is set to full width.
    /// Nothing happens while a recovery coroutine is already running.
    /// </summary>
    void _check_unit_hp()
    {
        if (bAniRecovery == true)
            return;

        bool check_hp = false;

        for (int i = 0; i < user.m_listUnitInfo.Count; i++)
        {
            if (user.m_listUnitInfo[i].m_fHP < 1.0f)
            {
                check_hp = true;
                break;
            }
        }

        if(check_hp)
            StartCoroutine(_recovery());
        else
            rtHpGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, max_hp_gauge);
    }

    /// <summary>
    /// Only the local player's team gets effects. eff[11] follows the local player's own piece, and
    /// eff[3] is dropped at the spot of each non-commander teammate. Enemy pieces return before
    /// bCreateEff is set, and nothing is set while ownUser is null.
    /// </summary>
    void _create_eff()
    {
        string eff_name = string.Empty;

        if (Info.GuildWarManager.ownUser != null)
        {
            if (Info.GuildWarManager.ownUser.m_byTeam != user.m_byTeam)
                return;

            if (Info.GuildWarManager.ownUser.m_nUID == user.m_nUID)
            {
                eff_name = Info.GuildWarManager.eff[11];
                _adjust_eff(eff_name, this.transform);
            }

            if (user.m_byJob != (byte)EGWarJob.eCommander)
            {
                eff_name = Info.GuildWarManager.eff[3];
                _adjust_eff(eff_name, this.transform.localPosition);
            }

            bCreateEff = true;
        }
    }

    /// <summary>
    /// Each frame, every unit gains the config rate times the frame time. For example, a rate of
    /// 0.2 over a 0.05 s frame adds 0.01. The loop ends once every unit is at 1 or above.
    /// </summary>
    IEnumerator _recovery()
    {
        bAniRecovery = true;

        float preTime = Time.timeSinceLevelLoad;

        while (true)
        {
            float add_hp_rate = 0.0f;
            bool stop_recovery = true;

            for (int i = 0; i < user.m_listUnitInfo.Count; i++)
            {
                JUnitHPInfo info = user.m_listUnitInfo[i];

                if (info == null)
                    continue;

                if (info.m_fHP >= 1.0f)
                    info.m_fHP = 1.0f;

                info.m_fHP += Mathf.Clamp(ConfigMgrHelper.GetOldStaticConfig("GuildWarRecoveryRate") * (Time.timeSinceLevelLoad - preTime), 0f, 1.0f);

                if (info.m_fHP < 1.0f)
                    stop_recovery = false;

                // Only the local player's own party slots are updated, with index i matching the
                // list index.
                if (Info.GuildWarManager.ownUser.m_byTeam == user.m_byTeam && Info.GuildWarManager.ownUser.m_nUID == user.m_nUID)
                {
                    if (PagePlayGuildWar.obj != null && PagePlayGuildWar.obj.slotParty[i] != null)
                        PagePlayGuildWar.obj.slotParty[i].SetUnitHP(info.m_fHP);
                }

                add_hp_rate += info.m_fHP;
            }

            if (rtHpGauge != null)
            {
                // The bar width is the full width times the average HP, so HPs of 0.5 and 1.0 give
                // 75%.
                float rate = add_hp_rate / user.m_listUnitInfo.Count;
                rtHpGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, max_hp_gauge * rate);
            }

            if (stop_recovery)
                break;

            preTime = Time.timeSinceLevelLoad;
            yield return null;
        }

        bAniRecovery = false;
    }

    /// <summary>
    /// Writes the state into user. For the local player it also writes it into the manager's own
    /// record and refreshes the page.
    /// </summary>
    void _refresh_state(byte byState)
    {
        user.m_byState = byState;

        if (Info.GuildWarManager.ownUser.m_nUID == user.m_nUID && Info.GuildWarManager.ownUser.m_byTeam == user.m_byTeam)
        {
            Info.GuildWarManager.ownUser.m_byState = byState;
            if (PagePlayGuildWar.obj)
            {
                PagePlayGuildWar.obj.RefreshState();
            }
        }

        // Any state other than 4 reactivates and shows the piece, spawns the team effects if they
        // are not yet up, and checks HP.
        if (byState != 4)
        {
            this.gameObject.SetActive(true);
            ShowUnit(true);

            if (bCreateEff == false)
                _create_eff();

            _check_unit_hp();
        }

        switch ((EGuildWarUserState)byState)
        {
            case EGuildWarUserState.eMove:
                SoundContainer.single.Play("InnerZone");
                MusicContainer.single.FadeMute(0.2f, false);
                break;
            // For the local player, the death view uses move_cooltime as its duration, which
            // SetUnit took from the server in state 4.
            case EGuildWarUserState.eDie:
                this.gameObject.SetActive(false);
                ShowUnit(false);

                if (Info.GuildWarManager.ownUser.m_byTeam == user.m_byTeam && Info.GuildWarManager.ownUser.m_nUID == user.m_nUID)
                {
                    if (GuildWarWorld.obj != null)
                    {
                        GuildWarWorld.obj.StartDieView(move_cooltime);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Creates the piece once. A soldier gets prefab_horse_war, a scout gets prefab_horse_obs, and
    /// a commander gets none. The piece gets a random yaw and the team colour. Later calls only
    /// toggle it.
    /// </summary>
    void _set_unit_chess(bool bActive = true)
    {
        if (objChess == null)
        {
            GameObject prefab_chess = null;
            if (user.m_byJob == (byte)EGWarJob.eSoldier)
            {
                prefab_chess = GuildWarWorld.obj.prefab_horse_war;
            }
            else if (user.m_byJob == (byte)EGWarJob.eScout)
            {
                prefab_chess = GuildWarWorld.obj.prefab_horse_obs;
            }

            if (prefab_chess)
            {
                objChess = ContainerMonitor.Instantiate(prefab_chess);
                objChess.name = "chess";
                objChess.transform.parent = this.transform;
                objChess.transform.localScale = Vector3.one;
                objChess.transform.localEulerAngles = new Vector3(-90.0f, UnityEngine.Random.Range(0.0f, 360.0f), 0.0f);
                objChess.transform.localPosition = Vector3.zero;

                Renderer r = objChess.GetComponent<Renderer>();
                r.material.SetColor("_Color", GetColor());
            }
        }

        if (objChess != null)
        {
            objChess.SetActive(bActive);
        }
    }

    /// <summary>
    /// Looks up HPGauge/Gauge on the label once and records its starting width as the full-HP
    /// width.
    /// </summary>
    void _set_unit_hp()
    {
        if (user == null)
        {
            return;
        }

        if (rtHpGauge == null && rtNick != null)
        {
            Transform gauge = rtNick.FindChild("HPGauge").FindChild("Gauge");
            if (gauge)
            {
                rtHpGauge = gauge.GetComponent<RectTransform>();
                max_hp_gauge = rtHpGauge.sizeDelta.x;

                if (Info.GuildWarManager.ownUser.m_byTeam != user.m_byTeam)
                {
                    // HP 위치 옮기기

                    Vector3 pos = rtHpGauge.parent.localPosition;
                    pos.y -= 40.0f;
                    rtHpGauge.parent.localPosition = pos;
                }
            }
        }
    }

    /// <summary>
    /// Finds the "mesh" child once, and later calls only toggle it.
    /// </summary>
    void _set_unit_mesh(bool bActive = true)
    {
        if (objMesh == null)
        {
            Transform _mesh = this.transform.FindChild("mesh");
            if (_mesh != null)
            {
                objMesh = _mesh.gameObject;
            }
        }

        if (objMesh != null)
        {
            objMesh.SetActive(bActive);
        }
    }

    /// <summary>
    /// Creates the label once, named with the UID, and reparents and resets it under the page on
    /// every call. With bActive false it stops after the reset, leaving the prefab's text.
    /// </summary>
    void _set_unit_nick(bool bActive = true)
    {
        if (user == null)
        {
            return;
        }
        if (rtNick == null)
        {
            GameObject nick = UIContainer.single.Get("GuildWarUnitNick");
            GameObject temp = ContainerMonitor.Instantiate(nick);
            temp.name = "Nick_" + user.m_nUID;

            rtNick = (RectTransform)temp.transform;
        }

        if (PagePlayGuildWar.obj)
        {
            rtNick.SetParent(PagePlayGuildWar.obj.rtParentUnitNick);
        }

        JUtil.InitTransform(rtNick);

        if (bActive == false)
            return;

        Transform text = rtNick.FindChild("Text");
        if (text != null)
        {
            text.gameObject.SetActive(bActive);
            TextFit textFit = text.GetComponent<TextFit>();
            if (textFit != null)
            {
                // 너무 길면 짤라야 되
                string nick = user.m_strNick;
                // For example, a 10-character nickname becomes its first 8 characters plus "...".
                if (user.m_strNick.Length > 8)
                {
                    string change = user.m_strNick.Substring(0, 8);
                    change += "...";
                    nick = change;
                }

                textFit.SetText(nick);
            }

            // The commander gets no job icon. Any job other than the soldier gets the scout icon.
            if (user.m_byJob == (byte)EGWarJob.eCommander)
                return;

            Transform tranIcon = text.FindChild("Icon");

            if (tranIcon == null)
                return;

            Image icon = tranIcon.GetComponent<Image>();
            if (icon != null)
            {
                string icon_name = "IconMiniScout";
                if (user.m_byJob == (byte)EGWarJob.eSoldier)
                    icon_name = "IconMiniNormal";

                TexContainer.single.SetSprite(icon_name, icon);
            }
        }
    }

    /// <summary>
    /// Team 2 is blue and any other team is red.
    /// </summary>
    Color GetColor()
    {
        if (user.m_byTeam == 2)
            return Info.GuildWarUnitShaderCol(JDict.EGuildWarTeam.eBlue);
        return Info.GuildWarUnitShaderCol(JDict.EGuildWarTeam.eRed);
    }

    /// <summary>
    /// Creates the cooldown gauge once and owns it. It is offset 0.15 and turned 90° toward the
    /// local player's side (team 2 uses the negative side), and widened by 0.1 in X.
    /// </summary>
    void MakeGauge()
    {
        if (gauge == null)
        {
            if (GuildWarWorld.obj)
            {
                GameObject objGauge = ContainerMonitor.Instantiate(GuildWarWorld.obj.prefab_gauge);
                gauge = objGauge.GetComponent<Gauge>();
                gauge.SetOwner(this, 0.5f);

                Vector3 pos = objGauge.transform.localPosition;
                pos.x = 0.15f;

                Quaternion quat = Quaternion.Euler(0.0f, 90.0f, 0.0f);

                if (Info.GuildWarManager.ownUser.m_byTeam == 2)
                {
                    quat = Quaternion.Euler(0.0f, -90.0f, 0.0f);
                    pos.x = -0.15f;
                }

                Vector3 scale = objGauge.transform.localScale;
                scale.x += 0.1f;

                objGauge.transform.localRotation = quat;
                objGauge.transform.localPosition = pos;
                objGauge.transform.localScale = scale;
            }
        }
    }

    /// <summary>
    /// Eases over 1 s of unscaled time with rate = sin(elapsed·π/2), so at 0.5 s the piece is about
    /// 71% of the way there. The second parameter is the Z target. The start time is recorded for
    /// Update's cooldown.
    /// </summary>
    IEnumerator MovePos(float pos_x, float pos_y)
    {
        bMoveStart = true;
        bMoveArrive = false;
        timeToMoveStart = Time.timeSinceLevelLoad;

        float elapsed = 0.0f;
        float s_x = this.transform.localPosition.x;
        float s_z = this.transform.localPosition.z;

        float change_x = 0.0f;
        float change_z = 0.0f;

        while (true)
        {
            elapsed = Mathf.Min(1.0f, elapsed + Time.unscaledDeltaTime);
            float rate = Mathf.Sin(elapsed * Mathf.PI * 0.5f);
            change_x = Mathf.Lerp(s_x, pos_x, rate);
            change_z = Mathf.Lerp(s_z, pos_y, rate);

            this.transform.localPosition = new Vector3(change_x, this.transform.localPosition.y, change_z);

            // Exact equality holds because Mathf.Min returns exactly 1.0 once the elapsed time
            // passes it.
            if (elapsed == 1.0f)
            {
                bMoveArrive = true;
                this.transform.localPosition = new Vector3(pos_x, this.transform.localPosition.y, pos_y);
                _refresh_state(0);

                // If outside code cleared move_arrive_active, this arrival hides the unit once and
                // then resets the flag.
                if(move_arrive_active == false)
                {
                    ShowUnit(move_arrive_active);
                    move_arrive_active = true;
                }

                break;
            }

            yield return null;
        }
    }

    void OnDestroy()
    {
        RemoveUnitNick();
    }

    /// <summary>
    /// Set by SetEnemyUnit.
    /// </summary>
    public bool Enemy;

    public JGuildWarUser user;

    /// <summary>
    /// Prevents a second recovery coroutine from starting while one is running.
    /// </summary>
    bool bAniRecovery = false;
    /// <summary>
    /// Team effects are spawned once, until RefreshUnit sees a change from state 4 to state 0.
    /// </summary>
    bool bCreateEff = false;

    /// <summary>
    /// Set on arrival and consumed by Update after the cooldown.
    /// </summary>
    bool bMoveArrive = false;
    /// <summary>
    /// True from the move start until the cooldown plus 0.1 s has passed.
    /// </summary>
    bool bMoveStart = false;

    Gauge gauge;

    GameObject objChess;
    GameObject objMesh;
    Transform trLight;

    float max_hp_gauge = 0;
    RectTransform rtHpGauge;
    RectTransform rtNick;

    /// <summary>
    /// Cooldown in seconds, also used as the death view duration.
    /// </summary>
    float move_cooltime = 0.0f;
    /// <summary>
    /// Time.timeSinceLevelLoad at the start of the latest move.
    /// </summary>
    float timeToMoveStart = 0.0f;
    Camera uiCam;
    public bool move_arrive_active = true;
}

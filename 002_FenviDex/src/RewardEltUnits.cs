/*
 * Plays a reward sequence for up to three unit frames: a glass object flies in front of each frame
 * in turn while that frame's gauge and amount count from a start rate to an end rate, then the
 * glass returns and the frames shrink back. _Build clones the glass, lays out each frame and a
 * larger copy inside the view that follows the glass, and fills in starting values. Update derives
 * every stage from unscaled time since timeToStart and advances stepGlass once per unit.
 * _clip_glass then places the glass and that view each frame, sharing fadeGlass and the start pose
 * that _StartGlassFade captures.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using JClass;
using Proto;

public class RewardEltUnits : RewardElt
{
    /// <summary>
    /// Fraction of the way from the frames' average point to their layout point used at build time;
    /// the frames later ease out to 1, and HIDE_RATE is where they fall back at the end.
    /// </summary>
    private static float INIT_RATE = 0.3f;
    private static float HIDE_RATE = 0.65f;

    /// <summary>
    /// Layout offsets chosen by unit count; the two- and three-entry tables are indexed by frame
    /// index.
    /// </summary>
    private static Vector2 POS_BY_1 = new Vector2(0f, 5f);
    private static Vector2[] POS_BY_2 = new Vector2[]{
        new Vector2(40f, -50f),
        new Vector2(-50f, 45f)
    };
    private static Vector2[] POS_BY_3 = new Vector2[]{
        new Vector2(60f, 70f),
        new Vector2(20f, -70f),
        new Vector2(-70f, 20f)
    };

    private static float GLASS_DISTANCE = 8f;
    private static Vector3 INIT_EULER_GLASS = new Vector3(298f, 54f, 301f);
    private static Vector3 INIT_POS_GLASS = new Vector3(-9.5f, -16.9f, -42f);

    /// <summary>
    /// Timeline in seconds: TIME_SHOW delays everything, the first glass flight takes
    /// TIME_LENGTH_GLASS_SHOW, later flights TIME_LENGTH_GLASS_MOVE, each gauge counts for
    /// TIME_LENGTH_GAUGE_CHANGE, and a step ends TIME_LENGTH_GLASS_CLIP after its flight.
    /// </summary>
    private static float TIME_LENGTH_GAUGE_CHANGE = 0.4f;
    private static float TIME_LENGTH_GLASS_CLIP = 0.5f;
    private static float TIME_LENGTH_GLASS_MOVE = 0.1f;
    private static float TIME_LENGTH_GLASS_SHOW = 0.5f;
    private static float TIME_LENGTH_SHOW = 0.15f;
    private static float TIME_SHOW = 0.3f;

    /// <summary>
    /// 0 keeps the glass at its captured start pose and 1 puts it in front of the current frame;
    /// values between are eased blends.
    /// </summary>
    private float fadeGlass = 0f;
    /// <summary>
    /// Per unit, x is the start rate and y the end rate of the gauge.
    /// </summary>
    private List<Vector2> gaugeMove = new List<Vector2>();
    private List<Text> listAmount = new List<Text>();
    private List<Text> listAmountBig = new List<Text>();
    private List<Image> listGauge = new List<Image>();
    private List<Image> listGaugeBig = new List<Image>();
    private List<RectTransform> listLevelUp = new List<RectTransform>();
    private List<Transform> listPortrait = new List<Transform>();
    /// <summary>
    /// Per-unit flag so the level-up marker is switched on at most once.
    /// </summary>
    private List<bool> listShowLvUpEffect = new List<bool>();
    private Vector2 posCenter = Vector2.zero;
    private Vector3 posGlassFade = Vector3.zero;
    private List<Vector2> posShow = new List<Vector2>();
    private Quaternion qGlassFade = Quaternion.identity;
    private Quaternion qGlassFadeout = Quaternion.identity;
    private int stepGlass = 0;
    private Transform trGlass;
    private Transform trMask;
    private Transform trRecover;
    private List<RectTransform> trUnits = new List<RectTransform>();
    private List<RectTransform> trUnitsBig = new List<RectTransform>();

    /// <summary>
    /// Reports done as soon as the last step finishes; the closing motion in Update keeps running
    /// afterwards.
    /// </summary>
    public override bool IsOverTime()
    {
        return stepGlass >= trUnits.Count;
    }

    protected override void _Build()
    {
        base._Build();

        // The glass is a clone of a template under trRes, placed at a fixed local pose under this
        // object.
        Transform glass = trRes.FindChild("Glass");
        GameObject gGlass = ContainerSys.ContainerMonitor.Instantiate<GameObject>(glass.gameObject);
        gGlass.name = "Glass";
        trGlass = gGlass.transform;
        trGlass.SetParent(transform);
        trGlass.localPosition = INIT_POS_GLASS;
        trGlass.localEulerAngles = INIT_EULER_GLASS;
        gGlass.SetActive(true);

        trMask = trGUI.FindChild("GlassView");
        trRecover = trMask.FindChild("Recover");

        int countUnit = rid.listUnits.Count;
        for (int i = 0; i < countUnit; i++ )
        {
            Transform trFrame = trGUI.FindChild("Frame" + i.ToString());
            Transform trRecoverFrame = trRecover.FindChild("Frame" + i.ToString());
            Vector2 posCur;
            if (countUnit == 1)
            {
                posCur = POS_BY_1;
            }
            else if (countUnit == 2)
            {
                posCur = POS_BY_2[i];
            }
            else
            {
                posCur = POS_BY_3[i];
            }
            // Summed here and divided after the loop, giving the average point the frames spread
            // out from; for two units, (-10, -5) / 2 = (-5, -2.5).
            posCenter += posCur;

            trUnits.Add(trFrame as RectTransform);
            trUnitsBig.Add(trRecoverFrame as RectTransform);
            posShow.Add(posCur);

            Image imgPortrait = Any.CHILD<Image>(trFrame, "Portrait");
            Image imgPortraitBig = Any.CHILD<Image>(trRecoverFrame, "Portrait");
            listPortrait.Add(imgPortrait.transform);
            listShowLvUpEffect.Add(false);

            FastBuf.Unit_config unitConfig = rid.listUnits[i];
            if (unitConfig != null)
            {
                ContainerSys.TexContainer.single.SetSprite(unitConfig.Icon + "_r", imgPortrait);
                ContainerSys.TexContainer.single.SetSprite(unitConfig.Icon + "_r", imgPortraitBig);
            }

            Image imgBar = Any.CHILD<Image>(trFrame, "Bar");
            Image imgBarBig = Any.CHILD<Image>(trRecoverFrame, "Bar");
            // Fill is half the rate, so a full rate fills half of the image; rate 0.6 gives 0.3.
            imgBar.fillAmount = rid.listUnitRateS[i] * 0.5f;
            imgBarBig.fillAmount = imgBar.fillAmount;
            gaugeMove.Add(new Vector2(rid.listUnitRateS[i], rid.listUnitRateE[i]));
            listGauge.Add(imgBar);
            listGaugeBig.Add(imgBarBig);

            Text txtAmount = Any.CHILD<Text>(trFrame, "Amount");
            txtAmount.text = string.Empty;
            listAmount.Add(txtAmount);
            Text txtAmountBig = Any.CHILD<Text>(trRecoverFrame, "Amount");
            txtAmountBig.text = string.Empty;
            listAmountBig.Add(txtAmountBig);

            trFrame.gameObject.SetActive(true);
            trRecoverFrame.gameObject.SetActive(true);

            JUnitInfo jUnitInfo = null;
            if (unitConfig != null)
            {
                jUnitInfo = Info.GetUnitInfoByID((short)unitConfig.UnitID);
            }
            Text txtLv = Any.CHILD<Text>(trFrame, "Level/Text");
            if (jUnitInfo != null)
            {
                txtLv.text = ConfigMgrHelper.GetUnitLv(jUnitInfo.m_nUnitExp).ToString();
            }
            else
            {
                txtLv.transform.parent.gameObject.SetActive(false);
            }

            // LevelUp markers are collected only in the experience category, so listLevelUp is
            // read only under that category later.
            if (category == RewardCategory.UnitsExp)
            {
                RectTransform trLevelUp = Any.CHILD<RectTransform>(trFrame, "LevelUp");
                trLevelUp.gameObject.SetActive(false);
                listLevelUp.Add(trLevelUp);
            }
        }

        // The center is known only after every layout point has been added, so positioning is a
        // second pass.
        posCenter /= countUnit;
        for (int i = 0; i < countUnit; i++ )
        {
            _set_unit_pos(i, INIT_RATE, 1f);
        }

        // Records the glass pose just set as the start of the first flight.
        _StartGlassFade();
    }

    protected override void Update()
    {
        base.Update();

        // 检测
        float time = Time.unscaledTime - timeToStart;
        // Nothing moves for the first TIME_SHOW seconds; from here on, time counts from the end of
        // that delay.
        if (time < TIME_SHOW)
        {
            return;
        }
        time -= TIME_SHOW;

        int unitAmountStep = -1;
        float unitAmountRate = -1f;
        // 最后一步
        if (stepGlass == trUnits.Count)
        {
            // Subtracts the fixed length of all steps: 1.0 s for one unit, 0.5 + 0.1 + 1.0 = 1.6 s
            // for two, and 2.2 s for three. These offsets match the step thresholds below, not the
            // frame in which stepGlass actually advanced.
            float timeBack = 0f;
            if (stepGlass == 1)
            {
                timeBack = TIME_LENGTH_GLASS_SHOW + TIME_LENGTH_GLASS_CLIP;
            }
            else if (stepGlass == 2)
            {
                timeBack = TIME_LENGTH_GLASS_SHOW + TIME_LENGTH_GLASS_MOVE + TIME_LENGTH_GLASS_CLIP * 2f;
            }
            else if (stepGlass == 3)
            {
                timeBack = TIME_LENGTH_GLASS_SHOW + TIME_LENGTH_GLASS_MOVE * 2f + TIME_LENGTH_GLASS_CLIP * 3f;
            }
            time -= timeBack;

            // Eases from 1 to 0 over TIME_LENGTH_GLASS_SHOW, moving the glass from the last frame
            // back to its build-time pose; the cosine curve maps 0, 0.5 and 1 to themselves with
            // gentle ends.
            fadeGlass = Mathf.Max(1f - time / TIME_LENGTH_GLASS_SHOW, 0f);
            fadeGlass = 0.5f - Mathf.Cos(fadeGlass * Mathf.PI) * 0.5f;

            float showRate = Mathf.Clamp(time / TIME_LENGTH_SHOW, 0f, 1f);
            // Goes from 1 to 0 over TIME_LENGTH_SHOW; at 0 the frames sit at 0.65 of their spread
            // with scale 0.75.
            float showRateBack = 1f - Mathf.Sin(showRate * Mathf.PI * 0.5f);
            for (int i = 0; i < trUnits.Count; i++ )
            {
                _set_unit_pos(i, HIDE_RATE + (1f - HIDE_RATE) * showRateBack, showRateBack * 0.25f + 0.75f);
            }
        }
        // 进行动画
        else
        {
            // 第一次
            if (stepGlass == 0)
            {
                // On the first step only, the frames ease out from 0.3 to their full layout with a
                // sine ease-out.
                float showRate = Mathf.Clamp(time / TIME_LENGTH_SHOW, 0f, 1f);
                float showRateIn = Mathf.Sin(showRate * Mathf.PI * 0.5f);
                for (int i = 0; i < trUnits.Count; i++)
                {
                    _set_unit_pos(i, INIT_RATE + (1f - INIT_RATE) * showRateIn, 1f);
                }
            }

            // Start of this step on the shared timeline: 0 for the first step, 1.0 s for the
            // second and 1.6 s for the third.
            float timeMove = 0f;
            if (stepGlass == 1)
            {
                timeMove = TIME_LENGTH_GLASS_SHOW + TIME_LENGTH_GLASS_CLIP;
            }
            else if (stepGlass == 2)
            {
                timeMove = TIME_LENGTH_GLASS_SHOW + TIME_LENGTH_GLASS_MOVE + TIME_LENGTH_GLASS_CLIP * 2f;
            }
            time -= timeMove;

            float lenFade = stepGlass == 0 ? TIME_LENGTH_GLASS_SHOW : TIME_LENGTH_GLASS_MOVE;
            // The counting sound runs from 0.1 s before the glass arrives until the gauge stops
            // counting.
            if ( time > lenFade - 0.1f && time < lenFade + TIME_LENGTH_GAUGE_CHANGE)
            {
                _count_sound();
            }

            fadeGlass = Mathf.Min(time / lenFade, 1f);
            fadeGlass = 0.5f - Mathf.Cos(fadeGlass * Mathf.PI) * 0.5f;

            // Counting starts when the glass arrives and eases out over TIME_LENGTH_GAUGE_CHANGE;
            // before that, motion stays 0.
            float motion = Mathf.Clamp((time - lenFade) / TIME_LENGTH_GAUGE_CHANGE, 0f, 1f);
            motion = Mathf.Sin(motion * Mathf.PI * 0.5f);

            // A linear blend of the start and end rates: start 0.8, end 1.3 and motion 0.5 give
            // 1.05.
            float amountRate = (gaugeMove[stepGlass].x * (1f - motion) + gaugeMove[stepGlass].y * motion);
            // Fires only when the rate crosses 1 from a start below 1.
            if (listShowLvUpEffect[stepGlass] == false && amountRate >= 1f)
            {
                if (gaugeMove[stepGlass].x < 1f)
                {
                    if (category == RewardCategory.UnitsExp)
                    {
                        listLevelUp[stepGlass].gameObject.SetActive(true);
                    }
                    listShowLvUpEffect[stepGlass] = true;
                }
            }

            // HP fills directly, while other categories wrap at 1 so the bar restarts after a
            // level; a rate of 1.3 fills 0.3 × 0.5 = 0.15.
            if (category == RewardCategory.UnitsHP)
            {
                listGauge[stepGlass].fillAmount = amountRate * 0.5f;
                listGaugeBig[stepGlass].fillAmount = amountRate * 0.5f;
            }
            else
            {
                listGauge[stepGlass].fillAmount = Mathf.Repeat(amountRate, 1f) * 0.5f;
                listGaugeBig[stepGlass].fillAmount = Mathf.Repeat(amountRate, 1f) * 0.5f;
            }

            string amount = string.Empty;
            if (category == RewardCategory.UnitsHP)
            {
                // Rounds up to a whole percent, so 0.734 shows 74%; the experience text counts the
                // gained amount up with motion.
                amount = Mathf.Ceil(amountRate * 100).ToString() + "%";
            }
            else
            {
                amount = "+" + Mathf.RoundToInt(rid.listUnitExpAmount[stepGlass] * motion).ToString() + STR.Get("UI21213");
            }
            // Only the magnified copy shows the running number; the small frame gets the final
            // text when the step ends.
            listAmountBig[stepGlass].text = amount;
            unitAmountRate = amountRate;
            unitAmountStep = stepGlass;

            // A step ends TIME_LENGTH_GLASS_CLIP after the glass arrives: at 1.0 s for the first
            // step and 0.6 s after their start for later ones.
            if (time > TIME_LENGTH_GLASS_CLIP + lenFade)
            {
                listAmount[stepGlass].text = amount;
                listAmount[stepGlass].gameObject.SetActive(true);
                stepGlass++;

                // 走玻璃到消失的逻辑
                if (stepGlass == trUnits.Count)
                {
                    // After the last step, the start pose becomes the build-time pose with fade 1,
                    // so the closing branch eases the glass back there.
                    fadeGlass = 1f;
                    posGlassFade = INIT_POS_GLASS;
                    qGlassFade = Quaternion.Euler(INIT_EULER_GLASS);
                }
                else
                {
                    // Otherwise the next flight starts from wherever the glass is now.
                    _StartGlassFade();
                }
            }
        }

        _clip_glass();

        // 计算大图数字旋转
        if (unitAmountRate != -1f)
        {
            // Puts the number on a circle of radius 70 whose angle follows the rate: rate 0 gives
            // (0, 70) and rate 0.5 gives (70, 0).
            listAmountBig[unitAmountStep].transform.localPosition = (Quaternion.AngleAxis(unitAmountRate * -180f - 180f, Vector3.forward) * Vector3.down) * 70f;
        }
    }

    private void _clip_glass()
    {
        // 玻璃
        Vector3 posFrom = transform.TransformPoint(posGlassFade);
        // Clamped so that after the last step the glass keeps targeting the last frame.
        int indexUnitCur = Mathf.Min(stepGlass, trUnits.Count - 1);
        Vector3 posTarget = trUnits[indexUnitCur].position;
        // Offsets the target 8 units from the frame along the same angle the number uses, because
        // the fill of rate × 0.5 gives rate × -180 - 180 degrees.
        posTarget += (Quaternion.AngleAxis(listGauge[indexUnitCur].fillAmount * -360f - 180f, Vector3.forward) * Vector3.down) * 8f;
        Vector3 posCamToTarget = trCam.position - posTarget;
        // Pulled GLASS_DISTANCE toward the camera so that the glass sits in front of the frame.
        Vector3 posFadeOut = posTarget + posCamToTarget.normalized * GLASS_DISTANCE;
        trGlass.position = Vector3.Lerp(posFrom, posFadeOut, fadeGlass);

        Quaternion qGlassStep = transform.rotation * qGlassFade;
        Quaternion qGlassFadeoutRotation = qGlassFadeout;
        trGlass.rotation = Quaternion.Lerp(qGlassStep, qGlassFadeoutRotation, fadeGlass);

        // 打开展示模块
        if (trMask.gameObject.activeSelf == false)
        {
            trMask.gameObject.SetActive(true);
        }

        // 玻璃后的显示界面UI
        trMask.position = trGlass.position;
        trMask.rotation = trGlass.rotation;
        // The copy keeps world orientation and starts at trGUI's position. Tripling its local
        // offset and scale then puts each point three times as far from the glass as on the real
        // GUI, which magnifies the view around the glass.
        trRecover.rotation = Quaternion.identity;
        trRecover.position = trGUI.position;

        Vector3 newPos = trRecover.localPosition;
        trRecover.localPosition = newPos * 3;
        trRecover.localScale = new Vector3(3f, 3f, 1f);
    }

    private void _set_unit_pos(int idx, float show, float scale)
    {
        // Show 0 places a frame at the center and 1 at its layout point; for frame 0 of two with
        // show 0.3, (-5, -2.5) × 0.7 + (40, -50) × 0.3 = (8.5, -16.75).
        trUnits[idx].localPosition = posCenter * (1f - show) + posShow[idx] * show;
        trUnits[idx].localScale = Vector3.one * scale;
        
        trUnitsBig[idx].localPosition = trUnits[idx].localPosition;
        trUnitsBig[idx].localScale = trUnits[idx].localScale;
    }

    private void _StartGlassFade()
    {
        fadeGlass = 0f;
        // Captures the current local pose as the start of the next flight, so trGlass must already
        // exist.
        posGlassFade = trGlass.localPosition;
        qGlassFade = trGlass.localRotation;
        // Each flight ends at a 55 degree tilt with a random roll between -20 and 20 degrees; the
        // sound plays only on hops after the first.
        qGlassFadeout = Quaternion.Euler(55f, 0f, UnityEngine.Random.Range(-20f, 20f));

        if (stepGlass > 0)
        {
            ContainerSys.SoundContainer.single.Play("slashswordtiny");
        }
    }
}

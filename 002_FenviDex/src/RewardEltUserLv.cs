/*
 * Animates the account level reward. After a 0.4 s delay, the experience count and gauge width
 * move linearly from rid.rate_s to rid.rate_e over 0.8 s, and a level-up marker appears when the
 * rate passes 1. _Build sets the starting state, Update advances it by unscaled time since
 * timeToStart, and IsOverTime reports done 1.4 s after the start.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class RewardEltUserLv : RewardElt
{
    private static float BAR_SIZE = 125f;
    private static float TIME_END = 1.4f;
    private static float TIME_LENGTH_COUNT = 0.8f;
    private static float TIME_START_COUNT = 0.4f;
    private Image imgGauge;
    private Image imgPortrait;
    private RectTransform rtLevelUp;
    private bool showLvUpEffect = false;
    private Text txtExp;
    private Text txtLv;

    public override bool IsOverTime()
    {
        // A timeToStart of 0 or less counts as not started, so not over.
        return timeToStart > 0f && Time.unscaledTime - timeToStart > TIME_END;
    }

    protected override void _Build()
    {
        base._Build();

        imgPortrait = Any.CHILD<Image>(trGUI, "Frame/Portrait");
        ContainerSys.TexContainer.single.SetSprite(Info.GetLeaderSpriteName(true), imgPortrait);
        imgGauge = Any.CHILD<Image>(trGUI, "Gauge/Bar");
        txtLv = Any.CHILD<Text>(trGUI, "Level/Text");
        txtExp = Any.CHILD<Text>(trGUI, "Amount");
        rtLevelUp = Any.CHILD<RectTransform>(trGUI, "LevelUp");

        if (Info.jAccountInfo != null)
        {
            txtLv.text = Info.accountLv.ToString();    
        }
        txtExp.text = "0";
        // Width is rate × BAR_SIZE, so a start rate of 0.4 gives 50.
        imgGauge.rectTransform.SetSizeWithCurrentAnchors(
            RectTransform.Axis.Horizontal,
            rid.rate_s * BAR_SIZE);
        rtLevelUp.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();

        float t = Time.unscaledTime - timeToStart;
        if (t < TIME_START_COUNT)
        {
            return;
        }
        t -= TIME_START_COUNT;

        // A linear 0-to-1 progress, so 0.4 s after the delay it is 0.5.
        float count = Mathf.Min(1f, t / TIME_LENGTH_COUNT);
        string numExp = "+" + Mathf.RoundToInt(rid.amount * count).ToString();
        if (txtExp.text != numExp)
        {
            txtExp.text = numExp;
        }

        float amountRate = (rid.rate_s * (1f - count) + rid.rate_e * count);
        // Shown once, and only when the rate crosses 1 from a start below 1.
        if (showLvUpEffect == false && amountRate >= 1f && rid.rate_s < 1f)
        {
            rtLevelUp.gameObject.SetActive(true);
            showLvUpEffect = true;
        }
        // Wraps at 1 so the bar restarts after a level; a rate of 1.25 gives 0.25 × 125 = 31.25.
        imgGauge.rectTransform.SetSizeWithCurrentAnchors(
            RectTransform.Axis.Horizontal,
            Mathf.Repeat(amountRate, 1f) * BAR_SIZE);

        if (t < TIME_LENGTH_COUNT)
        {
            _count_sound();
        }
    }
}

/*
 * Drives one on-screen combat skill button: its icon and lock state, a radial cooldown overlay,
 * and a dimmed color while cooling or short of energy. Awake caches the cooldown children, the
 * lock icon, the button and an optional SkillEnergyChecker, and Start gives the checker the static
 * energy config matching type. UpdateCooltime is called repeatedly with a rate that stays below 1
 * while cooling and a seconds value. It shows the overlay and moves the highlight around the
 * circle, and once the rate reaches 1 it hides the overlay and plays the completion effect once.
 * RefreshButtonColor is shared by both branches and by SetSkillIcon.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    /// <summary>
    /// Skill0, Attack1 and LNor have the same value as SkillA, so switches treat them as SkillA.
    /// </summary>
    public enum Type
    {
        Avoid,
        Defence,
        SkillA,
        SkillB,
        SkillC,
        Skill0 = SkillA,
        Attack1 = SkillA,
        LNor = SkillA,
    }

    public Type type;

    private UnityEngine.UI.Button button;
    private ButtonEffect buttonEffect;
    private bool buttonLock;
    /// <summary>
    /// Unscaled time since the cooldown ended; reset to 0 on every cooling update, so the finish
    /// step runs once.
    /// </summary>
    private float elapsedCoolFinish;
    private MaskableGraphic imgAtkBtn;
    private Image imgCool;
    private Image imgCoolLight;
    private Text imgCoolSec;
    /// <summary>
    /// The label is rebuilt only when the seconds change, and -1 forces the first write.
    /// </summary>
    private float lastsec = -1;
    private SkillEnergyChecker skillEnergyChecker;
    private Transform trLockIcon;

    public void RefreshButtonColor()
    {
        // Without a checker, energy counts as enough.
        bool energyEnough = true;
        if (skillEnergyChecker)
        {
            energyEnough = skillEnergyChecker.Check(true);
        }

        Color color = Color.white;
        // Dimmed to 30% grey while the overlay is visible or energy is short.
        if (imgCool.gameObject.activeSelf || !energyEnough)
            color = new Color(0.3f, 0.3f, 0.3f, 1);

        imgAtkBtn.color = color;

        // When the button sits on a child object, its Image is tinted too.
        if (imgAtkBtn.gameObject != button.gameObject)
            button.GetComponent<Image>().color = color;
    }

    public void SetSkillIcon(UnitSkill_config skillCfg, bool isLock)
    {
        if (skillCfg == null)
            return;

        ContainerSys.TexContainer.single.SetSprite(skillCfg.Icon, GetComponent<Image>());

        buttonLock = isLock;
        RefreshButtonColor();
        // A locked skill hides the button and shows the lock icon; the overlay is hidden so a new
        // icon starts without a cooldown.
        button.gameObject.SetActive(!buttonLock);
        buttonEffect.enabled = !buttonLock;
        if (trLockIcon)
        {
            trLockIcon.gameObject.SetActive(buttonLock);
        }

        imgCool.gameObject.SetActive(false);
    }

    public void UpdateCooltime(float rate, float sec)
    {
        // Inactive or locked buttons ignore updates and keep their timers.
        if (!gameObject.activeSelf || buttonLock)
            return;

        if (rate < 1)
        {
            if (!imgCool.gameObject.activeSelf)
                imgCool.gameObject.SetActive(true);

            if (lastsec != sec)
            {
                lastsec = sec;
                imgCoolSec.text = sec.ToString();
            }

            elapsedCoolFinish = 0;

            RefreshButtonColor();

            RectTransform rt = (RectTransform)imgCoolLight.transform;

            imgCool.fillAmount = rate;
            // Rotation follows the fill minus a 0.02 turn, for example rate 0.25 gives -82.8
            // degrees. The position moves clockwise from the top on radius 48, so rate 0 gives
            // (0,48) and rate 0.25 gives (48,0).
            rt.localEulerAngles = new Vector3(0, 0, ((rate - 0.02f) * -360));

            float rad = rate * Mathf.PI * 2;
            rt.anchoredPosition = new Vector2(Mathf.Sin(rad) * 48, Mathf.Cos(rad) * 48);
        }
        else if (rate >= 1)
        {
            float sec0 = elapsedCoolFinish;
            elapsedCoolFinish += Time.unscaledDeltaTime;

            // True only when no time had accumulated, that is on the first update at full rate
            // after cooling, or on the very first update if the button never cooled.
            if (sec0 < 0.5f && sec0 == 0)
            {
                imgCool.gameObject.SetActive(false);

                // The effect plays only while the attack page exists and reports its buttons as
                // shown.
                if (PagePlayAtk.obj && PagePlayAtk.obj.IsShowAtkBtn())
                {
                    Any3D.AddGUIEffect(transform, "coolcomplete", "coolcomplete");
                }

                RefreshButtonColor();
            }
        }
    }

    // Use this for initialization
    private void Awake()
    {
        imgAtkBtn = GetComponent<MaskableGraphic>();
        Smart.BeginSearch(this);

        imgCool = Smart.CHILD<Image>("Circle");
        imgCoolSec = Smart.CHILD<Text>("Circle/Second");
        imgCoolLight = Smart.CHILD<Image>("Circle/CLight");
        trLockIcon = Smart.CHILD("LockIcon");
        // Hidden until SetSkillIcon decides the lock state.
        trLockIcon.gameObject.SetActive(false);

        // GetComponentInChildren also searches this object, so the button may sit here or on a
        // child.
        button = GetComponentInChildren<UnityEngine.UI.Button>();
        buttonEffect = GetComponentInChildren<ButtonEffect>();
        skillEnergyChecker = GetComponent<SkillEnergyChecker>();
    }

    private void Start()
    {
        // Each type reads its own static energy key, and the aliases fall under SkillA.
        switch (type)
        {
            case Type.Avoid:
                skillEnergyChecker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge"));
                break;
            case Type.Defence:
                skillEnergyChecker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyStartDefence"));
                break;
            case Type.SkillA:
                skillEnergyChecker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillA"));
                break;
            case Type.SkillB:
                skillEnergyChecker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillB"));
                break;
            case Type.SkillC:
                skillEnergyChecker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillC"));
                break;
        }
    }
}

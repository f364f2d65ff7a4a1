/*
 * Shows one button of the bottom function menu and slides it between a hidden and a shown
 * position. SetEltInfo finds the CanvasGroup and widgets under the "obj_func_type_2" child, then
 * loads the function's config by id to set the click action, icon, tutorial tag, alarm and name.
 * SetMoveInfo gives the hidden position, distance and duration. RunMove starts an opening or
 * closing run, which Update drives each frame on unscaled time. The slide uses the CanvasGroup, so
 * SetEltInfo must run before the first animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using FastBuf;


/// <summary>
/// 底部功能菜单元素
/// </summary>
public class MainUiFunBtnElt : MonoBehaviour
{
    /// <summary>
    /// 功能类型
    /// 1 : 全可见
    /// 2 : 收缩，只显示一行
    /// 3 : 收缩，只显示一列
    /// </summary>
    public int FuncType = -1;
    /// <summary>
    /// -1 means no function is assigned yet; setFuncObj then skips loading a config.
    /// </summary>
    public int FuncId = -1;
    private Button btnFunc;
    private AlarmIcon alarm;
    private TutorialTag tutoTag;

    // func name text
    private Text textFuncName;
    private GameObject funcObj;

    // move info

    private float moveTime = 0.05f;
    /// <summary>
    /// The distance from the hidden position to the shown one, along the axis in _moveDirection.
    /// </summary>
    private float disHid2Strength;
    private Vector2 hidePos;
    /// <summary>
    /// While this is true, RunMove ignores new requests, so a reversal during a slide is dropped.
    /// </summary>
    private bool isRunMoveLogic = false;
    private MainUiFuncEltMoveDirection _moveDirection = MainUiFuncEltMoveDirection.ENone;

    /// <summary>
    /// 动画方法
    /// 1 : strength
    /// 2 : think
    /// 3 : end
    /// </summary>
    public MainUiFunEltState state;

    /// <summary>
    /// 动画的进度
    /// </summary>
    private float rate = 0f;
    private bool isComplete = false;

    /// <summary>
    /// 出现在它分之几之内,在此之内会显示出来
    /// </summary>
    private float hideRate;

    private CanvasGroup canvasGroup;

    private UUISpriteSelector _imgFuncPic;

    public void SetFuncBtnEnable(bool enable)
    {
        if (btnFunc != null)
        {
            btnFunc.gameObject.SetActive(enable);
        }
    }

    public void SetEltAlpha(float alpha)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = alpha;
        }
    }

    /// <summary>
    /// 设置元素的信息
    /// </summary>
    /// <param name="funcId"></param>
    public void SetEltInfo(int funcId,int funcType)
    {
        // Negative ids are ignored and leave the element unchanged.
        if (funcId < 0) return;
        FuncId = funcId;
        FuncType = funcType;

        // InitWidget runs first so the CanvasGroup is found before the config is applied.
        InitWidget();

        setFuncObj();
    }

    /// <summary>
    /// 设置位移信息
    /// </summary>
    public void SetMoveInfo(Vector2 hidePos,float disHid2Strength,float time,MainUiFuncEltMoveDirection dir)
    {
        this.hidePos = hidePos;
        this.disHid2Strength = disHid2Strength;
        this.moveTime = time;
        // For example, a bottom gap of 20 over a distance of 100 gives 0.2, so the element is
        // visible only past 20% of the eased slide.
        this.hideRate = PageMainUi.bottomGap / disHid2Strength;
        this._moveDirection = dir;
    }

    public void RunMove(bool isBottomFuncOpen)
    {
        // Only the opening and eThrink states come from here, so the eNon and eEnd checks below
        // never stop this call.
        MainUiFunEltState state = isBottomFuncOpen
            ? MainUiFunEltState.eStrength
            : MainUiFunEltState.eThrink;

        if (state == MainUiFunEltState.eNon) return;
        if (state == MainUiFunEltState.eEnd) return;

        // 先打开
        if (state == MainUiFunEltState.eStrength)
        {
            // Opening enables the object even when a run is already going, so that Update keeps
            // ticking.
            gameObject.SetActive(true);
        }

        if (isRunMoveLogic == false)
        {
            this.state = state;
            isRunMoveLogic = true;
            isComplete = false;
        }
    }

    private void moveLogic()
    {
        if (!isRunMoveLogic) return;

        float dt = Time.unscaledDeltaTime;

        if (state == MainUiFunEltState.eStrength)
        {
            // Opening counts time up to moveTime and closing counts down to 0. Reaching either end
            // marks the run complete.
            rate = Mathf.Min(rate + dt, moveTime);
            if (rate == moveTime) isComplete = true;
        }
        else if (state == MainUiFunEltState.eThrink)
        {
            rate = Mathf.Max(rate - dt, 0);
            if (rate == 0) isComplete = true;
        }

        // The 1.2 factor ends the motion at about 83% of moveTime, and the rest of the run holds
        // still. The sine eases the slide out. With moveTime 0.05 and rate 0.025, r is 0.6, the
        // eased value is about 0.81, and a distance of 100 gives an offset of 81.
        float r = Mathf.Min(1f, rate / moveTime * 1.2f);

        float value = Mathf.Sin(r * Mathf.PI * 0.5f);

        Vector2 move_vec = Vector2.zero;

        if (_moveDirection == MainUiFuncEltMoveDirection.EHor)
        {
            move_vec = new Vector2(hidePos.x + disHid2Strength * value, hidePos.y);
        }
        else if (_moveDirection == MainUiFuncEltMoveDirection.EVir)
        {
            move_vec = new Vector2(hidePos.x, hidePos.y + disHid2Strength * value);
        }

        // With ENone, the position stays at the zero vector.
        GetComponent<RectTransform>().anchoredPosition = move_vec;

        if (state == MainUiFunEltState.eStrength)
        {
            // Opening makes the element visible once the progress passes hideRate. Closing hides
            // it once the progress drops to hideRate or below.
            if (r > hideRate)
            {
                if (canvasGroup.alpha == 0)
                {
                    canvasGroup.alpha = 255f;
                }
            }
        }
        else if (state == MainUiFunEltState.eThrink)
        {
            if (r <= hideRate)
            {
                if (canvasGroup.alpha != 0)
                {
                    canvasGroup.alpha = 0;
                }
            }
        }

        // 动画过程结束
        if (isComplete)
        {
            isRunMoveLogic = false;
            if (state == MainUiFunEltState.eThrink)
            {
                // A finished close also deactivates the object, which stops Update until the next
                // RunMove opens it.
                gameObject.SetActive(false);
            }

            state = MainUiFunEltState.eEnd;
        }
    }

    private void setFuncObj()
    {
        Transform func_type_2_transform = transform.FindChild("obj_func_type_2");

        // Without this child, the widget fields stay null and each setter below skips its part.
        if (func_type_2_transform != null)
        {
            func_type_2_transform.gameObject.SetActive(true);
            funcObj = func_type_2_transform.gameObject;
            btnFunc = funcObj.transform.FindChild("btn_func").GetComponent<Button>();
            tutoTag = funcObj.transform.FindChild("btn_func").GetComponent<TutorialTag>();
            alarm = funcObj.transform.FindChild("Func_Icon/img_alarm").GetComponent<AlarmIcon>();
            textFuncName = funcObj.transform.FindChild("btn_func/text_func").GetComponent<Text>();
            _imgFuncPic = funcObj.transform.FindChild("Func_Icon").GetComponent<UUISpriteSelector>();
        }

        if (FuncId == -1)
        {
            return;
        }

        MainUiFunClient_config config = ConfigMgr.getInstance().getByEntry<MainUiFunClient_config>((int)FuncId);

        SetBtnInfo(config.Cmd, config.NormalPic, FuncType, config);
        SetTutorialTag(config.TutorialTag);
        SetAlrarm(config.AlarmType, config.AlarmParam);
        SetFuncName(config.Name);
    }

    /// <summary>
    /// 设置元素按钮的信息
    /// </summary>
    /// <param name="cmd">操作命令</param>
    private void SetBtnInfo(string cmd, string funcPic,int funType,MainUiFunClient_config config)
    {
        if (btnFunc != null)
        {
            // Old listeners are removed first so that calling SetEltInfo again does not stack
            // click handlers.
            btnFunc.onClick.RemoveAllListeners();
            btnFunc.onClick.AddListener(() =>
            {
                // Type 5 always routes through LimitLevelId. Other types route only when
                // LimitLevelId is positive, and otherwise open the popup named by cmd. The
                // auto-navigation argument is true when IsAutoRoad is 0.
                if (FuncType == 5) // 点击跑图任务
                {
                    if (config != null)
                    {
                        CommonFun.AotuRoadOrOpenFun(config.IsAutoRoad == 0, config.LimitLevelId);
                    }
                }
                else
                {
                    if (config != null && config.LimitLevelId > 0)
                    {
                        CommonFun.AotuRoadOrOpenFun(config.IsAutoRoad == 0, config.LimitLevelId);
                    }
                    else if (!string.IsNullOrEmpty(cmd))
                    {
                        PageMainUi.obj.OpenPopup(cmd);
                    }
                }
            });

            // The config uses "-1" as a no-value marker, here and for the tag and name.
            if (!funcPic.Equals("-1"))
            {
                // Load pic via UUISpriteSelector.
                _imgFuncPic.SetSpriteName(funcPic);
            }
        }
    }

    /// <summary>
    /// 设置元素的引导tag
    /// </summary>
    /// <param name="tag"></param>
    private void SetTutorialTag(string tag)
    {
        if (tutoTag != null)
        {
            // A "-1" tag turns the TutorialTag component off.
            if (tag.Equals("-1"))
            {
                tutoTag.enabled = false;
                return;
            }

            tutoTag.SetTag(tag, null);
        }
    }

    /// <summary>
    /// 设置提示图片
    /// </summary>
    /// <param name="type"></param>
    /// <param name="par"></param>
    private void SetAlrarm(int type, int par)
    {
        if (alarm != null)
        {
            // A type of -1 leaves the alarm as it is and does not show it.
            if (type == -1) return;
            alarm.type = (AlarmIconType)type;
            alarm.param = par;
            alarm.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置功能名
    /// </summary>
    /// <param name="name"></param>
    private void SetFuncName(string name)
    {
        if (textFuncName != null)
        {
            if (name.Equals("-1"))
            {
                textFuncName.gameObject.SetActive(false);
                return;
            }

            // The config name is a string key, which STR.Get turns into the shown text.
            textFuncName.text = STR.Get(name);
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        moveLogic();
    }

    #region 改一下获取组件的方式
    void InitWidget()
    {
        Transform func_type_2_transform = transform.FindChild("obj_func_type_2");

        if (func_type_2_transform != null)
        {
            // moveLogic and SetEltAlpha work through this CanvasGroup.
            canvasGroup = func_type_2_transform.GetComponent<CanvasGroup>();
        }
    }
    #endregion
}

/*
 * Shows one daily task row: icon, name, progress, activity points, a done mark and an optional
 * start time, all read from the DailyTask_config entry for the task's configID. Awake finds the
 * child widgets and binds two clicks. Clicking the row opens PopupDailyTaskInfo for the stored
 * task, and the go button passes the config's auto-route flag and BtnGoTo to
 * CommonFun.AotuRoadOrOpenFun. SetTaskInfo stores the task and redraws the row; both clicks do
 * nothing until a task has been stored.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using ContainerSys;
using FastBuf;

public class DailyTaskElt : MonoBehaviour
{
    Text textName;
    Image imgPic;
    Text textVibrantPoint;
    Text textStep;
    Text textTime;

    GameObject objDone;
    Button btnGo;

    DailyTaskInfo taskInfo;

    GameObject objClose;
    GameObject objOpen;

    string cmdStr;

    private Button btnElt;
    private ButtonEffect btnEff;

    public void SetTaskInfo(DailyTaskInfo info)
    {
        // A null task is ignored, so the previous task and widgets stay as they were.
        if (info != null)
        {
            taskInfo = info;
            InitWidget(info);
        }
    }

    /// <summary>
    /// Each child is looked up by path and left null if it is missing. The row's own Button is
    /// required, because its listener is added without a null check.
    /// </summary>
    void Awake()
    {
        var tra = this.transform.FindChild("Text_Name");
        if (tra != null)
            textName = tra.GetComponent<Text>();

        tra = this.transform.FindChild("Img_Pic");
        if (tra != null)
            imgPic = tra.GetComponent<Image>();

        tra = this.transform.FindChild("Text_Setp");
        if (tra != null)
            textStep = tra.GetComponent<Text>();

        tra = this.transform.FindChild("Text_VibrantPoint");
        if (tra != null)
            textVibrantPoint = tra.GetComponent<Text>();
        
        tra = this.transform.FindChild("Text_Time");
        if (tra != null)
            textTime = tra.GetComponent<Text>();

        tra = this.transform.FindChild("Img_Done");
        if (tra != null)
            objDone = tra.gameObject;

        tra = this.transform.FindChild("Btn_Go");
        if (tra != null)
        {
            btnGo = tra.GetComponent<Button>();
            btnGo.onClick.AddListener(OpenPopup);
            btnEff = btnGo.GetComponent<ButtonEffect>();
        }

        tra = this.transform.FindChild("Btn_Go/Img_Open");
        if (tra != null)
            objOpen = tra.gameObject;

        tra = this.transform.FindChild("Btn_Go/Img_Close");
        if (tra != null)
            objClose = tra.gameObject;

        btnElt = transform.GetComponent<Button>();
        btnElt.onClick.AddListener(OnClickShowTaskInfo);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClickShowTaskInfo()
    {
        if (taskInfo != null)
        {
            var pageInfo = (PageDailyTaskInfo)PageMgr.Add("PopupDailyTaskInfo");
            pageInfo.SetTaskInfo(taskInfo);

        }
    }

    /// <summary>
    /// Does nothing when no task is stored or its config entry is missing. The first argument is
    /// true when IsAutoRoad is 0.
    /// </summary>
    void OpenPopup()
    {
        if (taskInfo != null)
        {
            var info = ConfigMgr.getInstance().getByEntry<DailyTask_config>(taskInfo.configID);
            if (info != null)
            {
                CommonFun.AotuRoadOrOpenFun(info.IsAutoRoad == 0, info.BtnGoTo);
            }

        }
    }

    void InitWidget(DailyTaskInfo taskInfo)
    {
        var list = ConfigMgr.getInstance().getList<static_var_config>();
        // The minimum donation amount from the first static_var_config row is the unit used for
        // configID 13 progress.
        var donateGold = ((static_var_config)list[0]).DonateMinGold;

        var info = ConfigMgr.getInstance().getByEntry<DailyTask_config>(taskInfo.configID);
        if (info != null)
        {
            cmdStr = info.CmdStr;

            ContainerSys.TexContainer.single.SetSprite(info.Icon, imgPic);
            textName.text = STR.Get(info.TaskName);

            textStep.text = STR.Get("UI24182", STR.Get("UI24189", taskInfo.step.ToString(), info.Conditoin.ToString()));
            // For configID 13, progress is shown in donation units. For example, step 3000 and
            // totalStep 10000 with a DonateMinGold of 1000 display as 3 and 10.
            if(taskInfo.configID == 13)
                textStep.text = STR.Get("UI24314", (taskInfo.step / donateGold).ToString(), (taskInfo.totalStep / donateGold).ToString());



            var t = STR.Get("UI24189", taskInfo.curVibrantPoint.ToString(), taskInfo.totalVibrantPoint.ToString());
            textVibrantPoint.text = STR.Get("UI24183", t);

            // The time text is hidden first so a repeated call does not keep an old time. It is
            // shown again below only in the not-achieved case.
            textTime.gameObject.SetActive(false);

            // The go button is visible only while the task is unfinished and its state is not
            // eNotAchieve. In the eCounted state it stays visible with the closed image, and its
            // effect and Button component are disabled, so it does not respond to clicks.
            btnGo.gameObject.SetActive(!taskInfo.isAchieve && taskInfo.state != (int)EErrandTaskState.eNotAchieve);
            objDone.gameObject.SetActive(taskInfo.isAchieve);

            objClose.gameObject.SetActive(!taskInfo.isAchieve && taskInfo.state == (int)EErrandTaskState.eCounted);
            objOpen.gameObject.SetActive(!taskInfo.isAchieve && taskInfo.state != (int)EErrandTaskState.eCounted); 

            btnEff.enabled = !taskInfo.isAchieve && taskInfo.state != (int)EErrandTaskState.eCounted;
            btnGo.enabled = !taskInfo.isAchieve && taskInfo.state != (int)EErrandTaskState.eCounted; 

            // A start time appears only for an unfinished task in the eNotAchieve state with a
            // non-empty timeList. It uses the first entry's hour and minute padded to two digits,
            // so 9:05 becomes 09 and 05.
            if (taskInfo.state == (int)EErrandTaskState.eNotAchieve && taskInfo.timeList != null && taskInfo.timeList.Count>0 && !taskInfo.isAchieve)
            {
                textTime.gameObject.SetActive(true);
                var time = STR.Get("UI24190", taskInfo.timeList[0].startTime.Hour.ToString("00"), taskInfo.timeList[0].startTime.Minute.ToString("00"));
                textTime.text = STR.Get("UI24184", time);
            }
        }
    }

}

/*
 * Tutorial popup for random quests that shows the description named by TaskDataMgr.strTutoDesc.
 * Its close command clears the open flag and refreshes the main UI task panel when that page
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageRandomQuestTutorial : Page
{
    Text textDesc;

    protected override	void Awake ()
    {
        base.Awake();
        
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        textDesc = Smart.CHILD<Text>("obj_frame/txt_desc");
        Smart.OUT();
    }
    
    protected override void Start()
    {
        base.Start();
        
        textDesc.text = STR.Get(TaskDataMgr.strTutoDesc);
    }
    
    public override void ExcuteCommand(string cmd)
    {
        if (cmd == "close_page")
        {
            PageMgr.RemoveTop();

            // Cleared after the page is removed, so the main panel refresh below sees the popup as
            // closed.
            TaskDataMgr.bOpenRandomQuestUI = false;
            if (PageMainUi.obj != null)
                PageMainUi.obj.ShowMainTaskPanelInfo();
        }
        else
        {
            base.ExcuteCommand(cmd);
        }
    }
}

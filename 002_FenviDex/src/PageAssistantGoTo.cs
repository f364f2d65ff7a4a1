/*
 * A popup with three blocks (equip, weapon quality and weapon skill), of which TableSwitch shows
 * one. Its close button sends the "close_page" command, and GoToNpc hands a function type to
 * CommonFun.AotuRoadOrOpenFun.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;

public class PageAssistantGoTo : Page
{
    GameObject eEquipObj;
	GameObject eWeaponQualityObj;
	GameObject eWeaponSkillObj;
	
	protected override void Awake()
	{
		base.Awake();

        // The popup turns off the general frame format before ShowConmonFrame reads it.
        generalFormat = false;

        ShowConmonFrame(generalFormat);
		
		eEquipObj = transform.FindChild("obj_board/eEquip").gameObject;
		eWeaponQualityObj = transform.FindChild("obj_board/eWeaponQuality").gameObject;
		eWeaponSkillObj = transform.FindChild("obj_board/eWeaponSkill").gameObject;
        var closeButton = transform.FindChild("obj_board/obj_common_frame_mini/btn_close").GetComponent<Button>();
        closeButton.onClick.AddListener(()=> { ExcuteCommand("close_page"); });
    }
	
	public void GoToNpc(int type)
	{
        // Every type except 37 passes true, which turns tweens on.
        var tweens = true;
		
		//装备强化 不要动画
        if (type == 37)
        {
            tweens = false;
        }

        CommonFun.AotuRoadOrOpenFun(tweens, type);
    }

    public void TableSwitch(EFunType type)
    {
        // Only the block for the selected function is shown; calling this again on the same popup
        // replaces the block rather than adding to it.
        eEquipObj.SetActive(false);
        eWeaponQualityObj.SetActive(false);
        eWeaponSkillObj.SetActive(false);
        // Any other type leaves all three blocks hidden.
        switch (type)
        {
            case EFunType.eEquip:
                eEquipObj.SetActive(true);
                break;
            case EFunType.eWeaponQuality:
                eWeaponQualityObj.SetActive(true);
                break;
            case EFunType.eWeaponSkill:
                eWeaponSkillObj.SetActive(true);
                break;
        }
    }
}

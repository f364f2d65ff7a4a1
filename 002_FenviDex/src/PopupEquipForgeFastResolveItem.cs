/*
 * One selectable grade entry in the recycle popup. Init finds the children and connects the
 * background button; FillItemData sets the type, icon frame and description and clears the
 * selection. Each click flips isSelected, adds or removes the type's int value in the popup's
 * typeIntList, then asks the popup to refresh its recycle button. When no popup is open, only the
 * local mark toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupEquipForgeFastResolveItem : MonoBehaviour
{
    private UnityEngine.UI.Image img_bg;
    private UnityEngine.UI.Image img_select;
    private UnityEngine.UI.Image img_icon;
    private UUISpriteSelector uiSpSelectIcon;
    private UnityEngine.UI.Text txt_name;
    private UnityEngine.UI.Text txt_desc;

    public ItemType curType = ItemType.TypeWhite;
    protected bool isSelected = false;

    public enum ItemType
    {
        /// <summary>
        /// Values start at 1 so that the int value equals the gem grade compared in
        /// GenerateSelectForgeList.
        /// </summary>
        TypeWhite = 1,
        TypeGreen,
        TypeBlue,
        TypePurple
    }
    public void Init()
    {
        img_bg = transform.Find("img_bg").GetComponent<UnityEngine.UI.Image>();
        img_select = transform.Find("img_select").GetComponent<UnityEngine.UI.Image>();
        img_icon = transform.Find("img_icon").GetComponent<UnityEngine.UI.Image>();
        uiSpSelectIcon = img_icon.GetComponent<UUISpriteSelector>();
        txt_desc = transform.Find("txt_desc").GetComponent<UnityEngine.UI.Text>();
        txt_name = transform.Find("img_icon/txt_name").GetComponent<UnityEngine.UI.Text>();

        img_bg.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickSelect();
        });


    }
    public void FillItemData(ItemType type)
    {
        curType = type;
        // Only the local flag is cleared here; the popup's typeIntList is not touched.
        isSelected = false;
        img_select.gameObject.SetActive(isSelected);
        // Enum values are 1-based and sprite indices 0-based: TypeBlue (3) shows index 2.
        uiSpSelectIcon.SetIndex((int)type - 1);
        txt_name.gameObject.SetActive(false);
        switch (type)
        {
            case ItemType.TypeWhite:
                txt_desc.text = STR.Get("UI25666", STR.Get("UI25662"));
                break;
            case ItemType.TypeGreen:
                txt_desc.text = STR.Get("UI25666", STR.Get("UI25663"));
                break;
            case ItemType.TypeBlue:
                txt_desc.text = STR.Get("UI25666", STR.Get("UI25664"));
                break;
            case ItemType.TypePurple:
                txt_desc.text = STR.Get("UI25666", STR.Get("UI25665"));
                break;
            default:
                break;
        }
    }

    public void OnClickSelect()
    {
        if (isSelected)
        {
            // The Contains checks prevent duplicates and avoid removing a value that is not in the
            // list.
            if (PopupEquipForgeFastResolve.obj != null && PopupEquipForgeFastResolve.obj.typeIntList.Contains((int)curType))
            {
                PopupEquipForgeFastResolve.obj.typeIntList.Remove((int)curType);
            }
        }
        else
        {
            if (PopupEquipForgeFastResolve.obj != null && !PopupEquipForgeFastResolve.obj.typeIntList.Contains((int)curType))
            {
                PopupEquipForgeFastResolve.obj.typeIntList.Add((int)curType);
            }
        }
        isSelected = !isSelected;
        img_select.gameObject.SetActive(isSelected);
        if (PopupEquipForgeFastResolve.obj != null)
        {
            PopupEquipForgeFastResolve.obj.ClickItemCallback();
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}

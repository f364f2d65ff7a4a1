/*
 * Shows a popup describing one personal weapon and blurs the UI camera behind it. Awake finds the
 * info panel child and stores this instance in the static obj field. It also turns blur on for the
 * camera from PageMgr.GetUICam and wires the auto-close image's button. Callers reach the popup
 * through obj and call ShowEffectPanle to fill the panel. The auto-close click switches the blur
 * off and removes the page through PageMgr.RemoveTop.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupPersonalWeaponInfo : PageTiny
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive; check it
    /// before calling through it.
    /// </summary>
    public static PopupPersonalWeaponInfo obj;

    protected GameObject EffectPanel;
    private Image img_auto_close;

    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);
        // Transform.Find returns null for a missing child, so a panel renamed in the prefab throws
        // here when gameObject is read.
        this.EffectPanel = transform.Find("obj_personal_weapon_info").gameObject;


        obj = this;
        img_auto_close = transform.Find("img_auto_close").GetComponent<Image>(); 

        // Blur goes on as soon as the popup is created, before any data is filled. It stays on
        // until HideEffectPanleSetCam runs.
        ShowEffectPanleSetCam();

        img_auto_close.GetComponent<Button>().onClick.AddListener(() =>
        {
            this.OnClickAutoClose();
        }); 
    }

    public void OnClickAutoClose()
    {
        // The blur component lives on the shared UI camera, not on this popup, and OnDestroy does
        // not touch it. It has to be switched off here, or the blur stays after the page is gone.
        HideEffectPanleSetCam(); 
        PageMgr.RemoveTop(this); 
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the static handle so obj never points at a destroyed popup.
        obj = null;
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
     
    /// <summary>
    /// Does nothing if the panel child has no obj_personal_weapon_info component. The new marker is
    /// set after the fill, so the default isNewWeapon false hides it.
    /// </summary>
    public void ShowEffectPanle(PersonalEquip pe, PopupExclusiveWeaponMain.EffectPanelType type, bool isNewWeapon = false)
    {
        obj_personal_weapon_info opi = this.EffectPanel.GetComponent<obj_personal_weapon_info>();
        if (opi != null)
        {
            opi.ShowEffectPanel(pe);
            opi.SetImgIsNew(isNewWeapon);
        }
    }

    /// <summary>
    /// 取出场景Camera 对其调整  （改动在关闭的时候还需要调整camera还原状态）
    /// </summary>
    private void ShowEffectPanleSetCam()
    {
        // If no UI camera is returned, nothing is blurred. Both branches end with the same enabled
        // blur setup, so the result does not depend on whether the component already existed.
        Camera cam = PageMgr.GetUICam();
        if (cam != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized blur_opmize = cam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (blur_opmize != null)
            {
                blur_opmize.enabled = true;
                blur_opmize.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur_opmize.downsample = 1;
                blur_opmize.blurSize = 4.0f;
                blur_opmize.blurIterations = 3;
            }
            else
            {
                blur_opmize = cam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                blur_opmize.enabled = true;
                blur_opmize.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur_opmize.downsample = 1;
                blur_opmize.blurSize = 4.0f;
                blur_opmize.blurIterations = 3;
            }
        }
    }

    public void HideEffectPanleSetCam()
    {
        // Leaves the camera with a disabled blur component whether or not one existed, so a later
        // show call finds it and enables it again.
        Camera cam = PageMgr.GetUICam();
        if (cam != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized blur_opmize = cam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (blur_opmize != null)
            {
                blur_opmize.enabled = false;
            }
            else
            {
                blur_opmize = cam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                blur_opmize.enabled = false; 
            }
        }
    }
    
}

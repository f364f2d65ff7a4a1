/*
 * Shows one equipment item over a blurred UI for three seconds, then removes itself. Awake turns
 * on a BlurOptimized effect on the UI camera, adding the component if it is absent; Start waits
 * and then destroys the object; OnDestroy switches the blur off again. SetPersonalEquip fills the
 * item panel from a SingleItemDetail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PopupMakeResult : MonoBehaviour {
    public BagItemEqipMake itemEquip;
    Camera uiCamera;

	void Update () {
	}

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the object lives about three seconds
    /// after it starts.
    /// </summary>
    public IEnumerator Start() {
        yield return new WaitForSeconds(3.0f);

        Destroy(gameObject);
    }

    void Awake()
    {
        if (uiCamera == null)
        {
            uiCamera = PageMgr.GetUICam();
        }

        if (uiCamera != null)
        {
            BlurOptimized blur = uiCamera.gameObject.GetComponent<BlurOptimized>();
            if (blur != null)
            {
                blur.enabled = true;
                blur.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur.downsample = 1;
                blur.blurSize = 4.0f;
                blur.blurIterations = 3;
            }
            else
            {
                // Both branches apply the same blur settings; the component is added only when the
                // camera lacks one.
                blur = uiCamera.gameObject.AddComponent<BlurOptimized>();
                blur.enabled = true;
                blur.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur.downsample = 1;
                blur.blurSize = 4.0f;
                blur.blurIterations = 3;
            }
        }
    }

    public void SetPersonalEquip(SingleItemDetail equip)
    {
        itemEquip.SetEquipItemInfo(DynamicSlot.ESlotType.EquipItemInfo,equip.ConfigId, 1, equip.ItemId);       
    }

    void OnDestroy()
    {
        if (uiCamera != null)
        {
            BlurOptimized blur = uiCamera.gameObject.GetComponent<BlurOptimized>();
            if (blur != null)
            {
                blur.enabled = false;
            }
            else
            {
                blur = uiCamera.gameObject.AddComponent<BlurOptimized>();
                blur.enabled = false;
            }
        }
    }
}

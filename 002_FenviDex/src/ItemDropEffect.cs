/*
 * Plays a reward reveal over a blurred UI. Awake enables or adds a blur on the UI camera and hides
 * the object, and ShowDropInfo shows it, turns the drop info into a reward list and starts the
 * UpdateDrop coroutine. The coroutine adds one reward cell to the grid per pass, destroying the
 * cells added earlier, and at the end disables the blur and destroys this object. Each cell's two
 * effect images are kept in a dictionary by index, and Update pulses and spins them every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ContainerSys;
using UtilSys;
using JClass;
using UnityEngine.UI;

public class ItemDropEffect : MonoBehaviour
{
    #region [Variable]
    private List<JRewardInfo> m_listReward = new List<JRewardInfo>();
    private GridLayoutGroup m_gridItemList;

    /// <summary>
    /// Entries for destroyed cells are never removed, and Update skips them because a destroyed
    /// image compares equal to null.
    /// </summary>
    private Dictionary<int, UnityEngine.UI.Image[]> m_indexToEffectsDic = new Dictionary<int, UnityEngine.UI.Image[]>();

    private int m_showDropCnt = 0;

    private JDropInfo m_jDropInfo;

    /// <summary>
    /// Holds every cell created, and each coroutine pass destroys these before adding the next.
    /// </summary>
    private List<GameObject> m_destroyGoList = new List<GameObject>();

    /// <summary>
    /// A single animation clock shared by all cells in Update.
    /// </summary>
    private float m_fTime = 0;

    private GameObject m_lastGo = null;

    private Camera uiCamera;
    #endregion
 
    #region [Unity Function]
    void Awake()
    {
        m_gridItemList = transform.FindChild("obj_board/grid_item_list").GetComponent<GridLayoutGroup>();
        gameObject.SetActive(false);

        if (uiCamera == null)
            uiCamera = PageMgr.GetUICam();
    
        if (uiCamera != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized blur = uiCamera.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (blur != null) 
            {
                blur.enabled = true;
                blur.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur.downsample = 1;
                blur.blurSize = 4f;
                blur.blurIterations = 3;
            } 
            else 
            {
                blur = uiCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                blur.enabled = true;
                blur.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
                blur.downsample = 1;
                blur.blurSize = 4f;
                blur.blurIterations = 3;
            }
        }
    }

    /// <summary>
    /// If the blur component is missing it is added, only to be left disabled.
    /// </summary>
    private void OnExitEffect()
    {
        if (uiCamera != null)
        {
            UnityStandardAssets.ImageEffects.BlurOptimized blur = uiCamera.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            if (blur != null) 
            {
                blur.enabled = false;
            } 
            else 
            {
                blur = uiCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                blur.enabled = false;
            }
        }
    }

    private GameObject AddDropItem(int index)
    {
        GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_foundry_item_drop_item"));
        go.name = "objDropItem_" + index.ToString();
        RectTransform rt = (RectTransform)go.transform;
        rt.SetParent(m_gridItemList.gameObject.transform);
        rt.InitTransform();

        DynamicSlot slot = go.transform.FindChild("slot_item").GetComponent<DynamicSlot>();

        if (slot != null)
        {
            if (m_listReward.Count > index) 
            {
                JRewardInfo jRewardInfo = m_listReward[index];
                slot.SetRewardInfo(jRewardInfo, false);                
            }

            slot.SetBtnEnable(false);
        }

        UnityEngine.UI.Image[] imgEffect = new UnityEngine.UI.Image[2];
        imgEffect[0] = go.transform.FindChild("img_effect_0").GetComponent<UnityEngine.UI.Image>();
        imgEffect[1] = go.transform.FindChild("img_effect_1").GetComponent<UnityEngine.UI.Image>();
        // Add throws on a repeated key, and the keys come from m_showDropCnt, which only
        // increases.
        m_indexToEffectsDic.Add(index, imgEffect);

        GameObject guiEffectGo = go.transform.FindChild("effect_gui").gameObject;
        GUIEffect guiEffect = null;
        if (guiEffectGo != null)
        {
            // AddComponent has already enabled the component, so toggling enabled after setting
            // eff makes Unity disable and re-enable it with the effect name in place.
            guiEffect = guiEffectGo.GetComponent<RectTransform>().gameObject.AddComponent<GUIEffect>();
            if (guiEffect != null)
            {
                guiEffect.enabled = false;
                guiEffect.eff = "SignRewardEff";
                guiEffect.enabled = true;
            }
        }

        return go;
    }
    #endregion
 
    #region [Custome Function]
    public void ShowDropInfo(JDropInfo dropInfo)
    {
        gameObject.SetActive(true);
        m_jDropInfo = dropInfo;
        m_listReward = CommonFun.GetJRewardListByDropInfoOrJMoneyInfos(dropInfo, null);
        StartUpdateDrop();
    }

    private void StartUpdateDrop()
    {
        StartCoroutine(UpdateDrop());
    }

    /// <summary>
    /// Each pass waits 0.3 s, adds a cell, then waits 0.5 s. With three rewards the last cell
    /// appears at 1.9 s, the loop ends at 2.4 s, and the object is destroyed at about 3.9 s.
    /// </summary>
    private IEnumerator UpdateDrop()
    {
        bool bDropOver = false;
        while (!bDropOver)
        {
            for (int i = 0; i < m_destroyGoList.Count; i++)
            {
                DestroyImmediate(m_destroyGoList[i]);
            }

            yield return new WaitForSeconds(0.3f);
            m_lastGo = AddDropItem(m_showDropCnt);
            m_destroyGoList.Add(m_lastGo);
            m_showDropCnt++;
            
            // An empty reward list still gets one cell, added without reward info.
            if (m_listReward != null && m_showDropCnt >= m_listReward.Count)
            {
                bDropOver = true;
            }
            else
            {
                bDropOver = false;
            }

            yield return new WaitForSeconds(0.5f);
            
            if (bDropOver)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(1.5f);
        OnExitEffect();
        Destroy(gameObject);
    }
    #endregion
 
    #region Update
    private void Update()
    {
        if (m_indexToEffectsDic.Count <= 0)
        {
            return;
        }
        
        foreach (KeyValuePair<int, UnityEngine.UI.Image[]> kv in m_indexToEffectsDic)
        {
            int i = kv.Key;
            if (i < 0)
            {
                break;
            }
            
            UnityEngine.UI.Image[] imgEffect = kv.Value;
            
            // Skips only this entry, so cells after it are still animated this frame.
            if (imgEffect[0] == null || imgEffect[0].IsActive() == false)
            {
                continue;
            }
            
            // The clock advances by fixedDeltaTime once per live cell per frame, so the animation
            // speed grows with the number of live cells.
            m_fTime += Time.fixedDeltaTime;
            
            float sin = Mathf.Sin(m_fTime * 1);
            // Scale is 1 + 0.1*sin²(t), which stays between 1 and 1.1 and peaks at 1.1 when t =
            // π/2.
            sin = 1 + sin * sin * 0.1f;

            float sin2 = Mathf.Sin(m_fTime * 1);
            sin2 = 1 + sin2 * sin2 * 0.1f;

            imgEffect[0].rectTransform.localScale = new Vector3(sin, sin, 1);
            imgEffect[1].rectTransform.localScale = new Vector3(sin2, sin2, 1);

            // The Z angles move in whole-degree steps in opposite directions, the second twice as
            // fast; at t = 2.3 they are -10 and 19.
            imgEffect[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(m_fTime * 4));
            imgEffect[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(m_fTime * 8));
        }
    }
    #endregion
}

/*
 * Builds a row of star images as child objects, one per grade point. The last m_byHideCnt stars
 * get the "GradeStarHide" sprite, and the stars are laid out by sort mode: centered, left, right,
 * or arched up or down. SetGrade and SetGradeEx store the settings, then create, size and position
 * the stars in that order. Resize only sizes and positions the existing stars. m_bInited records
 * that stars were created; if it is still false, _set_size first creates the default
 * "IconStarApril" stars.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GradeStar : MonoBehaviour {
    public enum eSort
    {
        Center, Left, Right, CenterArch, CenterArchDown
    }
    public const byte MAX_GRADE = 5;
    public byte m_byGrade = MAX_GRADE;
    public byte m_byHideCnt = 0;
    public int m_nStarSize = 45;
    public eSort m_eSortType = eSort.Center;

    public float fixed_gap = 0;
    bool m_bInited = false;
    List<Transform> m_listChildStar = new List<Transform>();
    public bool isRotate = false;

    public Transform GetLastStar()
    {
        // Index of the last star that is not hidden, in list order. With grade 5 and 2 hidden, it
        // is index 2. It returns null when every star is hidden.
        int index = m_byGrade - m_byHideCnt - 1;
        if (index >= 0 && index < m_listChildStar.Count)
        {
            return m_listChildStar[index].transform;
        }
        return null;
    }

    /// <summary>
    /// Removing the materials undoes the grey look set by SetGrey.
    /// </summary>
    public void Init()
    {
        foreach (Transform child in transform)
        {
            Image img = child.GetComponent<Image>();
            if (img != null)
            {
                img.material = null;
            }
        }
    }
    public void Resize(int nSize, float gab = 0)
    {
        m_nStarSize = nSize;
        // A gap of 0 or less keeps the earlier fixed_gap.
        if (gab > 0)
        {
            fixed_gap = gab;
        }
        _set_size();

        _set_position();
    }
    public void SetAlpha(float fAlpha)
    {
        foreach (Transform child in transform)
        {
            Image img = child.GetComponent<Image>();
            if (img != null)
            {
                // RGB is set to the alpha value as well, so a lower alpha also darkens the star.
                img.color = new Color(fAlpha, fAlpha, fAlpha, fAlpha);
            }
        }
    }
    public void SetGrade(byte byGrade, byte byHideCnt, int nSize, eSort eSortType = eSort.Center)
    {
        _set_grade(byGrade, byHideCnt, nSize, eSortType);
    }
    public void SetGradeEx(byte byGrade, byte byHideCnt, int nSize, string starName, eSort eSortType = eSort.Center)
    {
        m_bInited = true;
        m_byGrade = byGrade;
        m_byHideCnt = byHideCnt;
        m_nStarSize = nSize;
        m_eSortType = eSortType;

        _create_star(starName);
        _set_size();
        _set_position();
    }
    public void SetGrey(bool bGray = true)
    {
        foreach (Transform child in transform)
        {
            Image img = child.GetComponent<Image>();
            if (img != null)
            {
                if (bGray)
                {
                    // Each image gets a new Material on every call with bGray true.
                    img.material = new Material(Bundle.single.UiGreyShader);
                }
                else
                {
                    img.material = null;
                }
            }
        }
    }
    #region  

    private void _create_star(string prefabName)
    {
        // A grade outside 1 to MAX_GRADE returns early and keeps the stars already created.
        if (m_byGrade < 1 || m_byGrade > MAX_GRADE)
        {            
            return;
        }
        
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Unity's Destroy runs at the end of the frame, so the old children are still present
            // during this frame.
            Destroy(transform.GetChild(i).gameObject);
        }
        m_listChildStar.Clear();

        for (int i = 0; i < m_byGrade; ++i)
        {
            GameObject star = null;

            star = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(prefabName));

            star.transform.SetParent(transform);
            UtilSys.JUtil.InitTransform(star.transform);
            m_listChildStar.Add(star.transform);

            // The hidden stars are the last byHideCnt entries; with grade 5 and 2 hidden, these
            // are i = 3 and 4. SetAsFirstSibling changes only the draw order. The order in
            // m_listChildStar stays the same, and that order sets their positions.
            if (i >= m_byGrade - m_byHideCnt)
            {
                Image img = star.GetComponent<Image>();
                ContainerSys.TexContainer.single.SetSprite("GradeStarHide", img);
                star.transform.SetAsFirstSibling();
            }
        }
    }
    private void _set_grade(byte byGrade, byte byHideCnt, int nSize, eSort eSortType)
    {
        // Only grades above MAX_GRADE are rejected here. A grade of 0 is stored, and _create_star
        // then returns without changing the stars.
        if (byGrade > MAX_GRADE)
        {
            GameDebug.LogWarning("value is bigger then _max_grade! value: " + byGrade + ", max grade: " + MAX_GRADE);
            return;
        }

        m_bInited = true;
        m_byGrade = byGrade;
        m_byHideCnt = byHideCnt;
        m_nStarSize = nSize;
        m_eSortType = eSortType;

        _create_star("IconStarApril");

        _set_size();
        _set_position();
    }
    private void _set_position()
    {
        // By default, the step between stars shrinks as the grade grows. At grade 5 it is 1 − 0.2
        // − 0.24 = 0.56 of the star size. For the centered modes with size 45, the first star
        // starts at −45 × 0.56 × 4 × 0.5 = −50.4.
        float fSortRateX = fixed_gap > 0 ? fixed_gap : (1f - 0.2f - (m_byGrade - 1) * 0.06f);
        float nSortPos = 0;

        if (m_eSortType == eSort.Center || m_eSortType == eSort.CenterArch || m_eSortType == eSort.CenterArchDown)
        {
            nSortPos = -m_nStarSize * fSortRateX * (m_byGrade - 1) * 0.5f;
        }
        // Right makes the step negative, so stars are placed leftward from x = 0. Left uses the
        // same positive step from 0.
        if (m_eSortType == eSort.Right)
        {
            fSortRateX = -fSortRateX;
        }
        
        // List entries beyond the current grade are hidden, not destroyed.
        if (m_listChildStar.Count > m_byGrade)
        {
            for (int i = m_byGrade; i < m_listChildStar.Count; ++i)
            {
                if (m_listChildStar[i] != null) 
                {
                    m_listChildStar[i].gameObject.SetActive(false);
                }
            }
        }
        for (int i = 0; i < m_byGrade; ++i)
        {
            if (m_listChildStar[i] != null)
            {
                if (!m_listChildStar[i].gameObject.activeSelf)
                {
                    m_listChildStar[i].gameObject.SetActive(true);
                }

                float fAddPosY = 0;
                if (m_eSortType == eSort.CenterArch)
                {
                    // The vertical offset grows with distance from the middle. At grade 5 and size
                    // 45, star 0 is 2 × 45 × 0.12 = 10.8 higher than the center star.
                    // CenterArchDown uses the same formula with the opposite sign.
                    fAddPosY = Mathf.Abs(i - (m_byGrade - 1) * 0.5f) * m_nStarSize * 0.12f;
                }
                else if (m_eSortType == eSort.CenterArchDown)
                {
                    fAddPosY = Mathf.Abs(i - (m_byGrade - 1) * 0.5f) * m_nStarSize * -0.12f;
                }


                m_listChildStar[i].localPosition = new Vector3(nSortPos, fAddPosY, 0);
                nSortPos += fSortRateX * m_nStarSize;

                var childRT = (RectTransform)m_listChildStar[i];
                if (m_eSortType == eSort.CenterArch)
                {
                    // Each step away from the middle adds 10 degrees of rotation. At grade 5 this
                    // gives −20, −10, 0, 10 and 20, with the sign flipped for CenterArchDown.
                    float rotateZ = (i - (m_byGrade - 1) * 0.5f) * 10f;
                    childRT.pivot = new Vector2(0.5f, 0.5f);
                    childRT.localRotation = Quaternion.Euler(new Vector3(0, 0, rotateZ));
                }
                else if (m_eSortType == eSort.CenterArchDown)
                {
                    float rotateZ = (i - (m_byGrade - 1) * 0.5f) * -10f;
                    childRT.pivot = new Vector2(0.5f, 0.5f);
                    childRT.localRotation = Quaternion.Euler(new Vector3(0, 0, rotateZ));
                }
                else if (isRotate && i % 2 == 1)
                {
                    childRT.pivot = new Vector2(0.505f, 0.47f);
                    childRT.localRotation = Quaternion.Euler(new Vector3(0, 0, 37.5f));
                }
                else
                {
                    childRT.localRotation = Quaternion.identity;
                }
            }
        }
    }
    private void _set_size()
    {
        if (!m_bInited)
        {
            _create_star("IconStarApril");
        }
        for (int i = 0; i < m_byGrade; ++i)
        {
            if (m_listChildStar[i] != null)
            {
                // In CenterArchDown mode, sizes are set only at grade 3: the middle star gets full
                // size and the two outer stars get 80%. At other grades in this mode, the stars
                // keep their current size.
                if (m_eSortType == eSort.CenterArchDown)
                {
                    if (m_byGrade == 3)
                    {
                        float size = m_nStarSize;
                        if (i != 1)
                        {
                            size = size * 0.8f;
                        }
                        m_listChildStar[i].GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
                    }
                }
                else
                {
                    m_listChildStar[i].GetComponent<RectTransform>().sizeDelta = new Vector2(m_nStarSize, m_nStarSize);
                }
            }
        }
    }
    #endregion
}

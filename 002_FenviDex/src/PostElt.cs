/*
 * Fills one row of a post list and forwards clicks to PageFriend. SetPostInfo with null turns the
 * row into an empty slot by disabling the button and hiding the texts and the alert icon.
 * Otherwise it stores the post, picks the title and sender, formats the remaining time, and shows
 * the alert while the post is unread. OnClick sends the stored post UID to
 * PageFriend.obj.OnReadPost when that page exists.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;
using FenviDex;

public class PostElt : MonoBehaviour
{
    Button button;
    ButtonEffect buttonEffect;

    JPostMainInfo m_infoPostMain;

    GameObject m_objAlert;
    GameObject m_objSelect;
    Text m_textRemain;
    Text m_textSender;
    Text m_textTitle;

    void Awake()
    {
        button = gameObject.GetComponent<Button>();
        buttonEffect = gameObject.GetComponent<ButtonEffect>();

        m_textTitle = Any.CHILD<Text>(transform, "PostTitle");
        m_textSender = Any.CHILD<Text>(transform, "Sender");
        m_textRemain = Any.CHILD<Text>(transform, "Remain");
        m_objAlert = Any.CHILD(transform, "Icon/AlarmIcon").gameObject;
        m_objSelect = Any.CHILD(transform, "Select").gameObject;
        m_objSelect.SetActive(false);
    }

    public void OnClick()
    {
        if (PageFriend.obj != null)
        {
            PageFriend.obj.OnReadPost(m_infoPostMain.m_nPostUID);
        }
    }

    public void SetPostInfo(JPostMainInfo infoPostMain, bool select)
    {
        button.enabled = infoPostMain != null;
        buttonEffect.enabled = infoPostMain != null;
        m_objSelect.SetActive(select);
        // The row's own Image fades to zero alpha over 0.1 seconds, ignoring time scale.
        GetComponent<Image>().CrossFadeAlpha(0.0f, 0.1f, true);
        m_textTitle.gameObject.SetActive(infoPostMain != null);
        m_textSender.gameObject.SetActive(infoPostMain != null);
        m_textRemain.gameObject.SetActive(infoPostMain != null);
        m_objAlert.transform.parent.gameObject.SetActive(infoPostMain != null);
        if (infoPostMain == null)
        {
            return;
        }

        m_infoPostMain = infoPostMain;
        m_textTitle.text = infoPostMain.m_strPostTitle;
        m_textSender.text = infoPostMain.m_strSenderNick;

        RewardStatic_config config = ConfigMgr.getInstance().getByEntry<RewardStatic_config>(infoPostMain.ConfigId);
        if (config != null)
        {
            // A reward config overrides the post's own title and sender, except that ConfigId 2
            // keeps a non-empty title sent with the post.
            if (infoPostMain.ConfigId == 2 && infoPostMain.m_strPostTitle.Length > 0)
            {
                m_textTitle.text = infoPostMain.m_strPostTitle;
            }
            else
            {
                m_textTitle.text = STR.Get(config.PostTitle);
            }

            m_textSender.text = STR.Get(config.PostSender);
        }

        // Values of 5 or less show UI0175 with 5; above that the largest unit wins: 30 gives 30
        // with UI0173, 90 gives 90 % 1440 / 60 = 1 with UI0171, and 1500 gives 1500 / 60 / 24 = 1
        // with UI0170.
        if (infoPostMain.m_nRemainTime > 5)
        {
            int nMinute = infoPostMain.m_nRemainTime % 60;
            string strRemain = nMinute.ToString() + STR.Get("UI0173");
            if (infoPostMain.m_nRemainTime > 60)
            {
                strRemain = (infoPostMain.m_nRemainTime % (60 * 24) / 60).ToString() + STR.Get("UI0171");
                int nHours = infoPostMain.m_nRemainTime / 60;
                if (infoPostMain.m_nRemainTime > 60 * 24)
                {
                    strRemain = (nHours / 24).ToString() + STR.Get("UI0170");
                }
            }
            m_textRemain.text = STR.Get("UI0176") + " " + strRemain;
        }
        else
        {
            m_textRemain.text = STR.Get("UI0175", "5");
        }

        m_objAlert.SetActive(!infoPostMain.m_bRead);
    }
}

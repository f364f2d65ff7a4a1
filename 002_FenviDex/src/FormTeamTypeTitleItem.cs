/*
 * Shows one troop-type tab. SetTitleItemInfo stores the config and index, shows the localized name
 * and starts the tab unselected, and SetSelState switches the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
public class FormTeamTypeTitleItem : MonoBehaviour
{
	private Image m_imgSel;
	private Image m_imgBg;
	private Text m_txtTitle;
	private Image m_imgAlarm;
	private GameObject m_objTitle;
	private Image m_imgStateSel;
	private string m_strBgName;
	private string m_strSelBgName;
	public Troop_config configData;
	public int nIndex;
	void Awake()
	{
		m_imgSel = transform.FindChild("img_select").GetComponent<Image>();
		m_imgStateSel = transform.FindChild("img_state_sel").GetComponent<Image>();
		m_imgBg = transform.FindChild("img_bg").GetComponent<Image>();
		m_txtTitle = transform.FindChild("obj_title/txt_title").GetComponent<Text>();
		m_imgAlarm = transform.FindChild("img_alarm").GetComponent<Image>();
		m_objTitle = transform.FindChild("obj_title").GetComponent<Transform>().gameObject;
		m_imgAlarm.gameObject.SetActive(false);
	}

	/// <summary>
	/// A null config leaves the tab and its stored data unchanged.
	/// </summary>
	public void SetTitleItemInfo(Troop_config config, int index)
	{
		if (config == null)
		{
			return;
		}
		nIndex = index;
		configData = config;
		string titleName = config.Name;
		m_txtTitle.text = STR.Get(titleName);
		SetSelState(false);
	}

	//设置选中状态
	public void SetSelState(bool isSel)
	{
		// When selected, the two highlight images show and the plain background hides; the text
		// color follows Info.ToggleTextColor.
		m_imgSel.gameObject.SetActive(isSel);
		m_imgStateSel.gameObject.SetActive(isSel);
		m_imgBg.gameObject.SetActive(!isSel);
		m_txtTitle.color = Info.ToggleTextColor(isSel);
	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}

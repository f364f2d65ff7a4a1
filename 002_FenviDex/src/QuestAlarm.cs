/*
 * Plays a short pop-up for the first entry of Info.questCompList. Awake gives the canvas the UI
 * camera, adds a CanvasGroup that starts transparent, collects the direct children to scale, takes
 * the entry and starts the grow-in. Once more than PLAY_TIME seconds of real time have passed,
 * Update starts the fade-out, which destroys the object when it ends. Both animations use unscaled
 * time, so a time scale of 0 does not stop them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using JClass;

public class QuestAlarm : MonoBehaviour
{	
	public static QuestAlarm obj = null;
	private List<Transform> trChild = new List<Transform>();
	private CanvasGroup canvas_group;
	private Text textName;
	private Text textDesc;

	private const float SCALE_START = 0.75f;
	private const float SCALE_MAX = 1.25f;
	private const float SCALE_MAX_HIDE = 1.1f;

	private const float ALPHA_MAX = 1f;

	private const float SHOW_TIME = 0.33f;
	private const float HIDE_TIME = 0.33f;
	private const float PLAY_TIME = 2f;
	private float timeToShow = 0;

	/********功能函数********/
	IEnumerator AlarmShow()
	{
		// rate goes from 0 to 1 over SHOW_TIME, and alpha reaches 1 at rate 0.83 because of the
		// 1.2 factor. The scale rises along half a sine from 0.75 to 1.25 at rate 0.5. It then
		// follows a cosine down to 1.125 at rate 0.75 and 1.0 at rate 1.
		float rate = 0;
		while(rate < 1f) 
		{
			rate = Mathf.Min(1f, rate + Time.unscaledDeltaTime / SHOW_TIME);

			canvas_group.alpha = Mathf.Min(1f, rate * 1.2f);

			float scale = 1f;
			if(rate < 0.5f)
			{
				scale = SCALE_START + Mathf.Sin(rate * Mathf.PI) * 0.5f;
			}
			else
			{
				scale = SCALE_MAX + (Mathf.Cos((rate - 0.5f) * 2 * Mathf.PI) * 0.5f - 0.5f) * 0.25f;
			}
			for(int i = 0; i < trChild.Count; i++)
			{
				trChild[i].localScale = Vector3.one * scale;
			}

			yield return null;
		}
	}

	IEnumerator AlarmHide()
	{
		// Starts from the current alpha and falls to 0 over HIDE_TIME. The scale goes from 1.0 at
		// rate 1 up to 1.1 at 0.5, then down to 0.75 at 0, where the object is destroyed.
		float rate = canvas_group.alpha;
		while (rate > 0)
		{
			rate = Mathf.Max(0f, rate - Time.unscaledDeltaTime / HIDE_TIME);

			canvas_group.alpha = rate;

			float scale = 1f;
			if(rate < 0.5f)
			{
				scale = SCALE_START + Mathf.Sin(rate * Mathf.PI) * 0.35f;
			}
			else
			{
				scale = SCALE_MAX_HIDE + (Mathf.Cos((rate - 0.5f) * 2 * Mathf.PI) * 0.5f - 0.5f) * 0.1f;
			}
			for(int i = 0; i < trChild.Count; i++)
			{
				trChild[i].localScale = Vector3.one * scale;
			}

			yield return null;
		}

		Object.Destroy(this.gameObject);
	}

	/********执行函数********/
	void Awake()
	{
		Smart.BeginSearch(this);

		Smart.IN("Frame");
		Smart.OUT();

		GetComponent<Canvas>().worldCamera = PageMgr.GetUICam();
		canvas_group = gameObject.AddComponent<CanvasGroup>();
		canvas_group.alpha = 0;

		for(int i = 0; i < transform.childCount; i++)
		{
			trChild.Add(transform.GetChild(i));
		}

		SetInfo();

		Show();

		timeToShow = Time.realtimeSinceStartup;
	}

	void OnEnable()
	{
		obj = this;
	}

	private void OnDestroy()
	{
		if (obj == this)
		{
			obj = null;
		}
	}

	void Update()
	{
		if(Time.realtimeSinceStartup - timeToShow > PLAY_TIME)
		{
			StartCoroutine(AlarmHide());
		}
	}

	void SetInfo()
	{
		// Each alarm takes one entry. With an empty list nothing is read or removed.
		if (Info.questCompList.Count == 0)
		{
			return;
		}

		short questID = Info.questCompList[0].Key;
		byte step = Info.questCompList[0].Value;

		JDictQuestInfo dict_info = QuestMgr.getInstance().GetQuestInfo(questID);
		if (dict_info == null)
			return;

        // A step greater than the quest's step count is lowered by one before the lookup.
        if (step > dict_info.m_dictStep.Count)
            step--;
		
		string strName = string.Empty;
		string strDesc = string.Empty;
		Info.GetQuestNameAndDesc(dict_info, step, 0, ref strName, ref strDesc);

		Info.questCompList.RemoveAt(0);
	}

	void Show()
	{
		StopAllCoroutines();

		StartCoroutine(AlarmShow());
	}

}

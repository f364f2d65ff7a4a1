/*
 * Transition page that fades to black while loading another scene, and blurs the main camera when
 * shadow quality is on. Start blocks page registration and runs WaitBehavior, which keeps
 * PageMgr.listScene as a back stack and clears pools. It then either waits for the fade and loads
 * large scenes through BridgeScene, or loads the target asynchronously and activates it once both
 * fade and load are done. On destroy it opens strPageName if set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UtilSys;
using ContainerSys;


public class PageChangeScene : Page
{
	public static PageChangeScene obj;

	[HideInInspector]
	public  bool fade_music = true;

	float duration = 0.65f;
	float curDuration;

	public string level;

	AsyncOperation asyncLoad;

	Image imgBlack;

	public string strPageName;
	Blur blur;

	public override void UpdateFocus ()
	{
		// Unscaled time keeps the fade moving while timeScale is 0, and the 0.033 cap limits the
		// step after a long frame; rate goes from 0 to 1 over duration.
		float dt = Mathf.Min (0.033f , Time.unscaledDeltaTime);
		curDuration = Mathf.Max (0f, curDuration - dt);
		float rate = (duration - curDuration) / duration;
		//时间停滞时，如果不加上Time.unscaledDeltaTime，将永远不透明

		imgBlack.color = new Color(0, 0, 0, rate);
		if (blur)
			blur.blurSize = rate * 5f;
	}

	protected override void Awake()
    {
        // Scenes not listed get a shorter 0.3 s fade.
        switch(Application.loadedLevelName)
        {
            case "ContentsGate":
            case "ContentsGate_Night02_N1":
            case "ContentsGate_Night02_D1":
            case "BattleScene":
            case "JDRPagePlay":
            case "DungeonGate":
            case "CreateAccount":
                break;
            case "Home":
                if (Info.IsNote4Device)
                {
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                }
                break;
            default:
                duration = 0.3f;
                break;
        }
		// curDuration counts down from duration, so it is set after the switch picks duration.
		curDuration = duration;
        
		base.Awake ();

		if (Camera.main && Info.QualityOfShadow > 0) {
			blur = Camera.main.GetComponent<Blur>();
			if (blur) blur.enabled = true;
		}

        ShowConmonFrame(false);
        Smart.BeginSearch(this);
		imgBlack = Smart.CHILD<Image> ("Black");
    }

	protected override void OnDestroy() 
	{
		base.OnDestroy ();
		if (obj == this) {
			obj = null;
		}
		if (!string.IsNullOrEmpty (strPageName)) 
		{
			PageMgr.Add(strPageName);
		}
	}

	protected override void Start ()
	{
		base.Start ();

		PageMgr.prohibit_register = true;
		StartCoroutine (WaitBehavior ());
	}

	static bool CheckHugeScene ( string sceneName)
	{
		switch (sceneName) 
		{
		case "ContentsGate":
		case "ContentsGate_Night02_N1":
		case "ContentsGate_Night02_D1":
		case "BattleScene":
		case "BattleTeam":
		case "BattleGuildWar":
		case "JDRPagePlay":
		case "DungeonGate":
		case "CreateAccount":
			return true;
			
		} // switch (sceneName) 
		
		return false;
	}

	bool CheckFirstDepthScene( string sceneName)
	{
		switch (sceneName) 
		{
		case "Lenus":
		case "GreatMaze":
		case "Guild":
		case "Arena":
			return true;
		};

		return false;
	}

	void OnEnable() 
	{
		obj = this;
	}

	IEnumerator WaitBehavior()

	{
		if (string.IsNullOrEmpty (level))
		{
			yield break;
		}
		string prev = Application.loadedLevelName;
       
		// The current scene is pushed onto the back stack unless it is the scene that cannot be
		// returned to.
		if (prev != PageMgr.sceneCantBackTo) {
			PageMgr.listScene.Add (prev);
		}

		int index = PageMgr.listScene.IndexOf (level);

		// The loop runs backwards, so index ends at the earliest first-depth scene on the stack.
		if (CheckFirstDepthScene (level))
		{
			for (int i = PageMgr.listScene.Count -1; i >= 0; --i)
			{
				if (CheckFirstDepthScene ( PageMgr.listScene[i] ))
				{
					index = i;
				}
			}
		}

		if (World.single != null) {
			Watcher.activated = false;
			//防止返回键重复生成多个Watcher
		}

		// Trimming from index drops the target and everything after it; e.g. [A, B, C, D] going to
		// B leaves [A].
		if (index >= 0 && index <PageMgr.listScene.Count) {
			PageMgr.listScene.RemoveRange (index, PageMgr.listScene.Count - index);
		}

		if (PageMgr.IsSceneCantBackFrom (level)) {
			PageMgr.listScene.Clear ();
		}

		Pool.ClearScene ();
		PartyPool.ClearScene ();

		if (CheckHugeScene (level)) 
		{
			while (curDuration > 0) {
				yield return null;
			}
			if (fade_music && MusicContainer.single) {
				MusicContainer.single.Stop();
			}

			Bridge.scene = level;
			SceneContainer.single.Get ("BridgeScene");
			SceneManager.LoadScene("BridgeScene");
            SceneContainer.single.RemoveCache("BridgeScene");
		}
		else
		{
            SceneContainer.single.Get(level);
			
			asyncLoad = SceneManager.LoadSceneAsync(level);
			
			asyncLoad.allowSceneActivation = false;
			
			// Unity holds async progress at 0.9 while allowSceneActivation is false, so this waits
			// for both the fade and load readiness.
			while (curDuration > 0 || asyncLoad.progress < 0.9f) {
				yield return null;
			}
			
			if (fade_music && MusicContainer.single) {
				MusicContainer.single.Stop();
			}

			asyncLoad.allowSceneActivation = true;
			
			SceneContainer.single.RemoveCache(level);

		}
	}
}

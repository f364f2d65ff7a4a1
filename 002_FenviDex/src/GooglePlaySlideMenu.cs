/*
 * Animates a menu that slides out, with a shadow bar, driven by tglSlide. MenuVisible starts the
 * UpdateMenu coroutine only if it is not already running. Each frame, the coroutine moves rateShow
 * forward while the toggle is on, or backward 2.5 times as fast while it is off. It stops at
 * maxRate or 0. Because it uses unscaled time, the menu still animates when Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GooglePlaySlideMenu : MonoBehaviour {
	
	public Button[] menuList;
	public Toggle tglSlide;
	public Image slideShadow;
	
	[HideInInspector]
	public float rateShow;
	
	private bool showing;
	
	const float posXGap = 90f;
	const float posXMoving = 320f;
	const float rateOverMoving = 0.1f;
	const float posXMin = -20f;
	const float posXShow = 100f;
	
	const float scaleMin = 0.8f;
	const float scaleMax = 1.1f;
	
	const float timeGap = 0.05f;
	const float timeMin = 0.1f;
	const float timeShow = 0.4f;
	
	public void MenuVisible(){
		if(!showing){
			StartCoroutine(UpdateMenu());
		}
	}
	
	IEnumerator UpdateMenu(){
		showing = true;
		yield return null;
		
		// maxRate is the time when the last button finishes. With 4 buttons it is 0.05 × 3 + 0.4 =
		// 0.55.
		var maxRate = timeGap*(this.menuList.Length-1)+timeShow;
		
		bool complete = false;
		while(true){
			var delta = Time.unscaledDeltaTime;
			
			if(tglSlide.isOn){
				rateShow = Mathf.Min(maxRate,rateShow+delta);
				// When opening, the animation jumps straight to timeMin, so the first button
				// appears without a delay.
				if(rateShow<timeMin){
					rateShow = timeMin;
				}
				
				if(rateShow==maxRate){
					complete = true;
				}
			}else{
				rateShow = Mathf.Max(0,rateShow-delta*2.5f);
				
				if(rateShow==0){
					complete = true;
				}
			}
			
			if(rateShow==0 && slideShadow.gameObject.activeSelf){
				slideShadow.gameObject.SetActive(false);
			}
			if(rateShow>0 && !slideShadow.gameObject.activeSelf){
				slideShadow.gameObject.SetActive(true);
			}
			
			// The shadow reaches full size and opacity once rateShow passes 1/1.8 of maxRate.
			var rateShadow = Mathf.Min(1f,rateShow/maxRate*1.8f);
			var rateShadowDec = Mathf.Sin(rateShadow*Mathf.PI*0.6f);
			var rtShadow = (RectTransform)slideShadow.transform;
			rtShadow.sizeDelta = new Vector2((posXShow-15+posXGap*menuList.Length)*rateShadowDec,8);
			slideShadow.color = new Color(1,1,1,rateShadow);
			for(int i = 0;i<this.menuList.Length;i++){
				// Each button starts timeGap later than the one before. For example, at rateShow
				// 0.2, button 2 is at (0.2 − 0.1) / 0.4 = 0.25.
				float chkRate = Mathf.Clamp((rateShow-timeGap*i)/timeShow,0f,1f);
				float chkScaleRate = chkRate<0.6f?Mathf.Sin(chkRate/0.6f*Mathf.PI*0.5f)*scaleMax:1f+(Mathf.Cos((chkRate-0.6f)/timeShow*Mathf.PI)+1f)*0.5f*0.1f;
				float chkScaleEdge = chkRate<scaleMin?scaleMin+Mathf.Sin(chkRate/scaleMin*Mathf.PI*0.5f)*0.3f:1f+(Mathf.Cos((chkRate-scaleMin)/0.2f*Mathf.PI)+1f)*0.5f*(scaleMax-1f);
				
				var rtMenu = (RectTransform)menuList[i].transform;
				// posX is capped at posXMin, so a button never moves past that edge during its
				// overshoot.
				var posX = Mathf.Min(posXMin,-posXShow-posXGap*i-posXMoving*(chkScaleRate-1f));
				
				// The Y scale is 2 minus the X scale, which gives a squash-and-stretch effect.
				rtMenu.localScale = new Vector3(chkScaleEdge,2f-chkScaleEdge,1f);
				rtMenu.anchoredPosition = new Vector2(-posX,0f);
				
				// A button whose progress is 0 is turned off. It is turned back on as soon as its
				// progress becomes positive.
				if(chkRate==0 && this.menuList[i].gameObject.activeSelf){
					this.menuList[i].gameObject.SetActive(false);
				}
				if(chkRate>0 && !this.menuList[i].gameObject.activeSelf){
					this.menuList[i].gameObject.SetActive(true);
				}
				
			}
			
			if(complete){
				break;
			}
			
			yield return null;
		}
		
		showing = false;
	}
}

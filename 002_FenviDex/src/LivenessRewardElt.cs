/*
 * Drives one entry of the daily liveness reward strip. SetLivenessReward looks up Liveness_config
 * by index and builds the reward slot from a "type|id|value" string. It sets isReady when the
 * current points reach the config threshold. isReady and isAlreadyGet together decide the progress
 * sprite, the claim button, the rewarded mark and the two effect images. GetReward is wired to the
 * button in Awake and sends the claim request only while ready and unclaimed. Update spins and
 * pulses the effect images in that same state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using FastBuf;
using JClass;
using FenviDex;

public class LivenessRewardElt : MonoBehaviour
{

    private Image[] imgEffects = new Image[2];
    private bool isAlreadyGet = false;
    private Button btnReward = null;
    private ButtonEffect btnRewardEff = null;
    private DynamicSlot slotReward = null;
    private float fTime = 0;
    private int nAwardIndex = 0;
    private Text textPoint = null;
    private bool isReady = false;
    public int nRandomBoxId;
    private Image imgHaveReward = null;
    private UUISpriteSelector progress = null;

   public void GetReward()
   {
	   // Both guards repeat the button's visibility rule, so a call while not ready or already
	   // claimed sends nothing.
	   if (!isReady)
	   {
		   return;
	   }
       if (isAlreadyGet)
       {
           return;
       }
	   JNetClient.Obj.DailyTaskGetAward_REQ(nAwardIndex);
   }
   public void SetLivenessReward(int index, int curLivenessPoint, bool isAlReadyGet)
   {
       nAwardIndex = index;
       isAlreadyGet = isAlReadyGet;

       // nAwardIndex and isAlreadyGet are updated before this early return, while isReady and the
       // visuals keep their earlier state.
       Liveness_config config = ConfigMgr.getInstance().getByEntry<Liveness_config>(index);
       if (null == config)
           return;
       JRewardInfo rewardInfo = new JRewardInfo();
       // "-1" leaves the reward info empty; otherwise the three '|' fields are read in order, e.g.
       // "2|15|3" gives type 2, ID 15, value 3.
       if (!config.RewardIcon.Equals("-1"))
       {
           string[] arrIcon = config.RewardIcon.Split('|');
           rewardInfo.m_byRewardType = byte.Parse(arrIcon[0]);
           rewardInfo.m_sRewardID = int.Parse(arrIcon[1]);
           rewardInfo.m_nRewardValue = int.Parse(arrIcon[2]);
       }
       slotReward.SetRewardInfo(rewardInfo);
	   slotReward.transform.FindChild("Frame").gameObject.SetActive(true);
	   // Example with threshold 50: 40 points gives not ready, sprite index 0, and no button or
	   // effects. 60 points with no claim yet gives sprite index 1, the button and both effects. A
	   // claimed reward shows only the rewarded mark.
	   isReady = (curLivenessPoint >= config.Liveness) ? true : false;
	   progress.SetIndex (isReady ? 1 : 0);
       btnReward.gameObject.SetActive(isReady && !isAlreadyGet);
       imgHaveReward.gameObject.SetActive(isAlreadyGet);
       TooltipCreator.Add(slotReward, false);
       textPoint.text = config.Liveness + "";
       foreach(Image image in imgEffects)
       {
          bool scale = isReady && !isAlreadyGet;
          image.gameObject.SetActive(scale);
       }
   }

    // Use this for initialization
    void Awake()
    {
        slotReward = transform.FindChild("Slot_Reward").GetComponent<DynamicSlot>();
        textPoint = transform.FindChild("Progress/Value").GetComponent<Text>();
        progress = transform.FindChild("Progress").GetComponent<UUISpriteSelector>();
        btnReward = transform.FindChild("Btn_Elt").GetComponent<Button>();
        if(null != btnReward)
        {
            btnReward.onClick.AddListener(GetReward);
            btnRewardEff = btnReward.GetComponent<ButtonEffect>();
        }
        imgHaveReward = transform.FindChild("Img_Rewarded").GetComponent<Image>();
        imgEffects[0] = transform.FindChild("Eff0").GetComponent<Image>();
        imgEffects[1] = transform.FindChild("Eff1").GetComponent<Image>();
    }

    private void EffectUpdate()
    {
        // fTime grows by Time.fixedDeltaTime on each call and pauses, without resetting, while not
        // claimable. Scale is 1 + 0.15·sin²(2.5·fTime), so it swings between 1 and 1.15 about
        // every 1.26 units of fTime.
        if (isReady && !isAlreadyGet)
        {
            fTime += Time.fixedDeltaTime;
            float scale1 = Mathf.Sin(fTime * 2.5f);
            scale1 = 1 + scale1 * scale1 * 0.15f;
            float scale2 = Mathf.Sin(fTime * 2.5f);
            scale2 = 1 + scale2 * scale2 * 0.15f;
            imgEffects[0].rectTransform.localScale = new Vector3(scale1, scale1, 1);
            imgEffects[1].rectTransform.localScale = new Vector3(scale2, scale2, 1);

            // Rotation uses whole degrees from CeilToInt. The first image turns clockwise at 4 per
            // unit of fTime and the second turns the other way at 8.
            imgEffects[0].rectTransform.eulerAngles = new Vector3(0, 0, -Mathf.CeilToInt(fTime * 4));
            imgEffects[1].rectTransform.eulerAngles = new Vector3(0, 0, Mathf.CeilToInt(fTime * 8));
        }
        
    }

    void Update()
    {
        EffectUpdate();
    }

}

/*
 * Runs the account-creation page where the player picks a starting hero. Awake binds the UI by
 * path and finds the "StartHero" spawn point. Start builds one grade-3 model per AllIDs entry, all
 * parked far off to the side, then selects hero 0 a frame later. Selecting moves the chosen model
 * to the spawn origin, parks the previous one and refreshes the name, description and skill panel.
 * SendSelectOK writes the chosen unit ID into the account info and starts the tutorial battle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using FastBuf;
using ContainerSys;

public class PageCreateAccount : PageMgr {
    public enum AccountHero : int
    {
        /// <summary>
        /// Values start at 1 and count up, so Warrior is 10. Each value is used directly as a unit
        /// config ID.
        /// </summary>
        HuchieNedbal = 1,
        KarlHelfant,
        SansonPercival,
        Neria,
        IrurilSereniel,
        JereintChimber,
        Aphnaidel,
        AxelhandEindelf,
        Unchai,
        Warrior,
        Jacques,
        Richmond,
        Pelail,
        Samanda,
        Thief,
        Agsh,
        Hellmaid,
        Knight,
        Hunter,
        Mage,
        Cyletix,
        Granhassler,
        Sione,
        Halsutail,
        Tyburn,
    };

    public enum HeroAniEnum : int
    {
        Idle = 0,
        Lobby = 1,
    }

	public AccountHero[] AllIDs;

	Transform posSpawn;
	HeroCreate showHero = null;

    Text textHeroName;
    Text textHeroDesc;
    Text textSkillName;
    Text textSkillDesc;

    Image[] imgSkillIcons = new Image[3];
    Image[] imgHeadIcons = new Image[3];

    
    ToggleGroup skillGroup;
    Toggle firstSkillToggle;

    List<UnitSkill_config> skillCfgs = new List<UnitSkill_config>();
    List<HeroCreate> heros = new List<HeroCreate>();

	
	int curIndex = -1; //캐릭터

    const int ShowSkillCount = 3;
    const int GradeHero = 3; // 3강 짜리 고정된 영웅
	
    /// <summary>
    /// Fetches the Home entry from SceneContainer, loads the Home scene, then removes that cached
    /// entry.
    /// </summary>
    public void Back() {
        SceneContainer.single.Get("Home", string.Empty);
        SceneManager.LoadScene("Home");
        SceneContainer.single.RemoveCache("Home", string.Empty);
    }
    public void SelectSkill(int index)
    {
        // An index beyond the collected skills is ignored, leaving the texts unchanged.
        if (skillCfgs.Count > index)
        {
            textSkillName.text = STR.Get(skillCfgs[index].Name);
            textSkillDesc.text = STR.Get(skillCfgs[index].Desc);    
        }
    }
    public void ClickHero()
    {
        SelectHero(curIndex);
    }
	public void SelectHero(int index) {
        
		// Reselecting the shown hero only replays its animations. The first call always differs,
		// because curIndex starts at -1.
		if (index == curIndex) {
			showHero.PlayAni(HeroAniEnum.Idle);
			showHero.PlayFadeAni(HeroAniEnum.Lobby);
			return;
		}

		if (null != showHero) {
			showHero.StopAni();
			// Models are hidden by moving them far along x rather than being disabled.
			showHero.transform.localPosition = new Vector3(10000f, 0f, 0f);
		}
		if (heros.Count > index) {
			showHero = heros[index];
			curIndex = index;
			showHero.transform.localPosition = new Vector3(0f, 0f, 0f);
			showHero.PlayAni(HeroAniEnum.Idle);
			showHero.PlayFadeAni(HeroAniEnum.Lobby);
            ChangeHero();
		}
	}
	public void SendSelectOK() {
        if (AllIDs.Length > curIndex)
        {
            Info.jAccountInfo.m_sUnitID = (short)AllIDs[curIndex];
            // The tutorial starts with 8001 as the selected dungeon ID.
            Info.curSelectedDunID = 8001; // 튜토리얼몹 8001
            Info.StartBattle(PartyType.Tutorial, null);
        }
    }
    void ChangeHero()
    {
        textHeroName.text = STR.Get(showHero.Info.Prefixes);
        textHeroDesc.text = STR.Get(showHero.GetHeroDesc());
        
        List<int> skills = ConfigMgrHelper.GetUnitSKill(showHero.Info);
        skillCfgs.Clear();
        int showNum = skills.Count; // 일단 다 돌고
        int viewCount = 0;
        // Walks the skill list from last to first, so skillCfgs[0] and the first icon hold the
        // last active or passive skill. No more than three may qualify, because icons go into a
        // three-slot array.
        for(int i =showNum-1;i >=0;i--)
        {
            
            //일단 다 찾은 다음에 타입이 2거나 1이면 출력한다
            UnitSkill_config info = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skills[i]);
            if (null != info)
            {
                //이벤트카드 제외 
                if ((SKILL_TYPE)info.Type == SKILL_TYPE.ACTIVE || (SKILL_TYPE)info.Type == SKILL_TYPE.PASSIVE)
                {
                    skillCfgs.Add(info);
                    TexContainer.single.SetSprite(info.Icon, imgSkillIcons[viewCount]);
                    viewCount++;
                }
            }
        }

        skillGroup.SetAllTogglesOff();
        // Resets the toggle group so the first skill shows selected, and its text is filled to
        // match.
        firstSkillToggle.isOn = true; 
        SelectSkill(0);
    }
    void InitHero()
    {
        
        for (int i = 0; i < AllIDs.Length; i++)
        {
            // Each hero's model comes from its config's Res at the fixed grade. AllIDs must have
            // at most three entries, because head icon i goes into a three-slot array.
            int id = (int)AllIDs[i];           
            Unit_config info = ConfigMgr.getInstance().getByEntry<Unit_config>(id);
            GameObject hero = UnitContainer.single.Get(info.Res, GradeHero, true); 
            hero.transform.parent = posSpawn;
			hero.transform.localScale = Vector3.one;
			hero.transform.localRotation = Quaternion.identity;
			hero.transform.localPosition = new Vector3(10000f, 0f, 0f);

            HeroCreate hc = hero.AddComponent<HeroCreate>();
            hc.Init(info);
            heros.Add(hc);
            TexContainer.single.SetSprite(hc.Info.Icon + "_R", imgHeadIcons[i]);
        }
    }
    IEnumerator ShowHero()
    {
        // Waiting for the end of the frame lets the spawned models settle before the first
        // selection.
        yield return new WaitForEndOfFrame();

        SelectHero(0);
    }
    protected override void Start()
    {
        base.Start();
        InitHero();
        StartCoroutine("ShowHero");
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);

        Smart.IN("RContainer");
        imgHeadIcons[0] = Smart.CHILD<Image>("Toggle/Toggle_0/ImageHead");
        imgHeadIcons[1] = Smart.CHILD<Image>("Toggle/Toggle_1/ImageHead");
        imgHeadIcons[2] = Smart.CHILD<Image>("Toggle/Toggle_2/ImageHead");

        Smart.OUT();

        Smart.IN("LContainer");
        textHeroName = Smart.CHILD<Text>("TextName");
        textHeroDesc = Smart.CHILD<Text>("TextHeroDesc");

        textSkillName = Smart.CHILD<Text>("Skill/TextSkillName");
        textSkillDesc = Smart.CHILD<Text>("Skill/TextSkillDesc");

        imgSkillIcons[0] = Smart.CHILD<Image>("Skill/Toggle/Toggle_0/ImageIcon");
        imgSkillIcons[1] = Smart.CHILD<Image>("Skill/Toggle/Toggle_1/ImageIcon");
        imgSkillIcons[2] = Smart.CHILD<Image>("Skill/Toggle/Toggle_2/ImageIcon");

        skillGroup = Smart.CHILD<ToggleGroup>("Skill/Toggle");
        firstSkillToggle = Smart.CHILD<Toggle>("Skill/Toggle/Toggle_0");
         
        Smart.OUT();

		// The spawn parent is found by the scene object's name, "StartHero".
		posSpawn = GameObject.Find ("StartHero").transform;

    }
}

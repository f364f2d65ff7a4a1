/*
 * Shows one tower-dungeon entry as either a normal or a boss variant. A passed entry, meaning its
 * id is at or below the highest passed id, has its images greyed and its passed mark shown. Awake
 * caches child objects by fixed paths and wires both buttons to one handler. SetTourInfo must then
 * be called to load the entry's config, choose the variant and set the icons. Clicking either
 * button opens the detail popup only after SetTourInfo has stored a valid id, because _tourId
 * stays -1 until then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class FightTourElt : MonoBehaviour
{
    /// <summary>
    /// eNone is only the starting value; SetTourInfo only ever assigns the normal or the boss type.
    /// </summary>
    public enum TourType : byte
    {
        eNormalTour = 1,
        eBossTour = 2,
        eNone = 3
    }

    private GameObject _objNormal;                     // 普通战斗对象
    private GameObject _objBoss;                       // boss战斗对象

    private Image _imgNormalIcon;
    private Image _imgNormalBg;
    private Image _imgNormalPassed;
    private Button _btnNormalElt;                      // 普通战斗主按钮

    private Image _imgBossIcon;
    private Image _imgBossPassed;
    private Button _btnBossElt;                        // boss战斗主按钮


    private short _tourId = -1;                        // 战斗队id
    private short _maxPassedTourId = -1;               // 玩家通过的最大战斗队Id
    private TourType _tourType = TourType.eNone;       // 当前战斗队类型

    public void SetTourInfo(short tourId, short maxTourId)
    {
        // With no config for the id, the method returns before storing anything, so whatever an
        // earlier call displayed stays on screen.
        TowerDun_config conf = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if (conf == null)
        {
            return;
        }
        _tourId = tourId;
        _maxPassedTourId = maxTourId;
        // A DungeonType of 3 marks a boss entry; any other value is treated as a normal entry.
        _tourType = conf.DungeonType == 3 ? TourType.eBossTour : TourType.eNormalTour;
        _objBoss.SetActive(_tourType == TourType.eBossTour);
        _objNormal.SetActive(_tourType == TourType.eNormalTour);

        List<Image> imgs = new List<Image>();
        // Starts as the normal passed mark and is swapped in the boss case, so only the active
        // variant's mark is toggled below.
        Image passedImg = _imgNormalPassed;
        switch (_tourType)
        {
            case TourType.eNormalTour:
                {
                    // Only the first hero listed for the entry supplies the icon; with an empty
                    // list or a missing unit config, the icon keeps its previous sprite.
                    List<int> tourHeros = ConfigMgrHelper.GetFightTourHeroId(_tourId);
                    if (tourHeros != null && tourHeros.Count > 0)
                    {
                        Unit_config config = ConfigMgr.getInstance().getByEntry<Unit_config>(tourHeros[0]);
                        if (config != null)
                        {
                            string iconName = config.Icon;
                            ContainerSys.TexContainer.single.SetSprite(iconName + "_P_Hero", _imgNormalIcon);
                        }
                    }
                     
                    imgs.Add(_imgNormalIcon);
                    imgs.Add(_imgNormalBg);
                }
                break;
            case TourType.eBossTour:
                {
                    imgs.Add(_imgBossIcon);
                    passedImg = _imgBossPassed;
                }
                break;
        }

        foreach (Image img in imgs)
        {
            // 灰 显示
            if (img != null)
            {
                // Equal ids count as passed: id 5 with max 7 or max 5 gets a new grey material,
                // while id 8 with max 7 has its material cleared back to the default.
                img.material = _tourId <= _maxPassedTourId ? new Material(Bundle.single.UiGreyShader) : null;

                // An optional "Shine" child copies the image's sprite so its overlay matches the
                // current icon.
                Transform tsShader = img.transform.FindChild("Shine");
                if (tsShader != null)
                {
                    tsShader.GetComponent<Image>().sprite = img.sprite;
                }



            }
        }
        passedImg.gameObject.SetActive(_tourId <= _maxPassedTourId);       // 已通关标记
    }

    void Awake()
    {
        // These paths must match the prefab hierarchy; FindChild returns null for a missing child,
        // and reading .gameObject or GetComponent from it throws.
        _objNormal = transform.FindChild("Obj_Normal").gameObject;
        _imgNormalIcon = transform.FindChild("Obj_Normal/Img_Bg/Img_HeroIcon").GetComponent<Image>();
        _imgNormalBg = transform.FindChild("Obj_Normal/Img_Bg").GetComponent<Image>();
        _imgNormalPassed = transform.FindChild("Obj_Normal/Img_Passed").GetComponent<Image>();
        _btnNormalElt = transform.FindChild("Obj_Normal/Btn_Elt").GetComponent<Button>();

        if (_btnNormalElt != null)
        {
            _btnNormalElt.onClick.AddListener(() =>
            {
                OpenFightTourInfo();
            });
        }

        _objBoss = transform.FindChild("Obj_Boss").gameObject;
        _imgBossPassed = transform.FindChild("Obj_Boss/Img_Passed").GetComponent<Image>();
        _btnBossElt = transform.FindChild("Obj_Boss/Btn_Elt").GetComponent<Button>();

        if (_btnBossElt != null)
        {
            _btnBossElt.onClick.AddListener(() => {
                OpenFightTourInfo();
            });
        }
        _imgBossIcon = transform.FindChild("Obj_Boss/Img_BossIcon").GetComponent<Image>();
    }

    void Start()
    {

    }

    void Update()
    {

    }


    // 查看出战详情
    private void OpenFightTourInfo()
    {
        if(_tourId != -1)
        {
            // The explicit cast throws InvalidCastException if the page added under
            // "PopupTourInfo" is not a PageFightTourInfo.
            var page = (PageFightTourInfo)PageMgr.Add("PopupTourInfo");
            page.SetFightTourInfo(_tourId);
        }
    }
}

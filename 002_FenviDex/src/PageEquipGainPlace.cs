/*
 * Popup that shows where an item drops in normal dungeons, with one or two dungeon rows that open
 * the dungeon info popup. Awake caches the title text and the item slot, and SetGainInfo fills
 * them. SetGainInfo also stores the shown dungeon ids in dunIds, so that OnGain, called with a row
 * index, opens the right one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JDict;
using FastBuf;

public class PageEquipGainPlace : PageTiny
{
    private Text textTitle;
    private DynamicSlot Item;
    private Text textPlaceName;
    private Text textPlaceType;
    private Text textPlaceChapter;
    /// <summary>
    /// Maps row index to dungeon id; entry 1 is filled only when a second row is shown.
    /// </summary>
    private short[] dunIds = new short[2];
    public static PageEquipGainPlace obj;
    
    
    void OnEnable()
    {
        obj = this;
    }
    
    public void OnGain(int index)
    {
        // Index 1 is meaningful only after SetGainInfo has filled the second row.
        Info.curSelectedDunID = dunIds[index];
        PageDunInfo.reservedAdvDunType = EDunType.eDunNomal;
        Info.isFromGain = true;
        PageMgr.Add("PopupDunInfo");
    }

    public void SetGainInfo(int type)
    {
        Info.curAdvDunType = EDunType.eDunNomal;
        // dunId is the current normal dungeon and nearlyId a second candidate; the branches below
        // decide whether one row or two appear.
        short dunId = Info.GetCurrentDungeon(Info.curAdvDunType);
        short nearlyId = Info.GetDunIdByNearlyStar();
        //最新副本为-1（未占领过的副本）
        if (nearlyId == -1)
        {
            textPlaceName = Smart.CHILD("Board/GainElt/PlaceName").GetComponent<Text>();
            textPlaceType = Smart.CHILD("Board/GainElt/PlaceType").GetComponent<Text>();
            textPlaceChapter = Smart.CHILD("Board/GainElt/PlaceChapter").GetComponent<Text>();
            dunIds[0] = dunId;
        }
        //最新副本和当前开放副本不一致，则需要加多一个副本掉落信息
        else if (nearlyId != dunId)
        {
            // With two rows, GainElt shows nearlyId, and the activated GainElt1 receives dunId
            // through the shared text fields below, matching dunIds[0] and dunIds[1].
            Smart.CHILD("Board/GainElt1").gameObject.SetActive(true);
            textPlaceName = Smart.CHILD("Board/GainElt1/PlaceName").GetComponent<Text>();
            textPlaceType = Smart.CHILD("Board/GainElt1/PlaceType").GetComponent<Text>();
            textPlaceChapter = Smart.CHILD("Board/GainElt1/PlaceChapter").GetComponent<Text>();
            Smart.CHILD("Board/GainElt/PlaceName").GetComponent<Text>().text = ConfigMgrHelper.GetDunName(nearlyId);
            Smart.CHILD("Board/GainElt/PlaceType").GetComponent<Text>().text = ConfigMgrHelper.GetDunTypeName(nearlyId);
            Smart.CHILD("Board/GainElt/PlaceChapter").GetComponent<Text>().text = ConfigMgrHelper.GetDunChapter(nearlyId);
            dunIds[0] = nearlyId;
            dunIds[1] = dunId;
        }
        //最新副本和当前开放副本一致，则只需要一条副本掉落信息
        else
        {
            textPlaceName = Smart.CHILD("Board/GainElt/PlaceName").GetComponent<Text>();
            textPlaceType = Smart.CHILD("Board/GainElt/PlaceType").GetComponent<Text>();
            textPlaceChapter = Smart.CHILD("Board/GainElt/PlaceChapter").GetComponent<Text>();
            dunIds[0] = dunId;
        }
        // Whichever row the branch picked, the text fields filled here describe dunId.
        textPlaceName.text = ConfigMgrHelper.GetDunName(dunId);
        textPlaceType.text = ConfigMgrHelper.GetDunTypeName(dunId);
        textPlaceChapter.text = ConfigMgrHelper.GetDunChapter(dunId);

        Dungeon_config tmpConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunId);
        // The drop list is searched for the first consumable whose config Type equals the
        // requested type. Its name becomes the title, and the slot shows it with the button
        // disabled and a tooltip. If nothing matches, the title and slot keep their previous
        // content.
        List<KeyValuePair<ERandomBoxRewardType, int>> items = ConfigMgrHelper.GetDropItems(tmpConfig.RandomBoxID);
        if (items != null)
        {
            foreach (KeyValuePair<ERandomBoxRewardType, int> item in items)
            {
                ConsumeItem_config config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.Value);
                if (config != null && type == ( int)config.Type)
                {
                    textTitle.text = STR.Get(config.Name);
                    Item.SetBtnEnable(false);
                    Item.showPiece = false;
                    Item.SetConsumeItemID((short)config.ConsumeItemID, 0, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                    TooltipCreator.Add(Item, false);
                    break;
                }
            }
        }

    }

    protected override void Awake()
    {
        base.Awake();
        // Smart.BeginSearch(this) comes before the CHILD lookups made here and in SetGainInfo.
        this.ShowConmonFrame(false);
        Smart.BeginSearch(this);
        textTitle = Smart.CHILD("Board/ItemName").GetComponent<Text>();
        Item = Smart.CHILD("Board/Item").GetComponent<DynamicSlot>();
    }


    
    protected override void Start()
    {
        base.Start();
    }    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears obj only while it still points at this page.
        if (obj == this)
        {
            obj = null;
        }

    }

    



}

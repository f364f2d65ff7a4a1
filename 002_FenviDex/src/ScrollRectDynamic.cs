/*
 * Extends a scroll view so items are created as the content is dragged rather than all at once.
 * InitScroll fills a first block of items, reusing existing children of content before
 * instantiating the named prefab. OnDrag then adds another line of items each time the scroll
 * offset runs more than extRow lines past showRow. Every item goes through the supplied handler
 * with its index so the caller can fill it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;
using ContainerSys;

public class ScrollRectDynamic : ScrollRect
{
    public string ItemName;
    private int rowCount = 1;
    private int maxColumn = 36;

    private readonly int extRow = 3;//一面最多展示的排数,剩余三排作为缓冲
    private int showRow = 0;
    private int showColumn = 1;
    private int itemHeight = 1;

    private System.Action<GameObject, int> DragHandler;

    bool initialized = false;

    List<GameObject> itemPool = new List<GameObject>();

    #region Item初始化

    public void InitScroll(int row, int column, int height, System.Action<GameObject, int> drag)
    {
        if (ItemName == null)
        {
            GameDebug.LogError("Set Item at first,please!");
            return;
        }

        initialized = true;

        rowCount = row;
        maxColumn = column;
        showColumn = row + extRow;
        DragHandler = drag;
        showRow = 0;
        itemHeight = height;

        // Existing children are deactivated and pooled; AddItem reactivates them first, in child
        // order, before any new instance is created.
        itemPool.Clear();
        for (int i = 0; i < content.childCount; i++)
        {
            GameObject item = content.GetChild(i).gameObject;
            item.SetActive(false);
            itemPool.Add(item);
        }

        // Example: row 2 gives showColumn 5, so ten starting items with indices 0 to 9 are
        // created.
        for(int i = 0; i < (showColumn)*rowCount;i++)
        {
            AddItem(i);
        }

        // Resetting y to 0 matches showRow 0, so OnDrag starts counting lines from the top.
        content.localPosition = new Vector3(content.localPosition.x, 0f, content.localPosition.z);
    }


    void AddItem(int index)
    {
        GameObject item = null;
        if (itemPool.Count > 0)
        {
            item = itemPool[0];
            itemPool.RemoveAt(0);
            item.SetActive(true);
        }
        else
        {
            item = GameObject.Instantiate<GameObject>(UIContainer.single.Get(ItemName));
            item.transform.SetParent(content, false);
        }
        item.name = "objItem_" + index.ToString();
        if (DragHandler != null)
            DragHandler(item, index);
    }
    #endregion

    void AddNewRow()
    {
        // Continuing the example with column 10: when showRow becomes 1, nextRow is 5 and items 10
        // and 11 are added. At showRow 6, nextRow reaches 10 and nothing more is added.
        int nextRow = showRow + showColumn - 1;
        
        if (nextRow < maxColumn)
        {
            int nextIndex = (showRow - 1 + showColumn) * rowCount;
            for (int i = 0; i < rowCount; i++)
            {
                AddItem(nextIndex + i);
            }
        }
    }

    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!initialized)
            return;

        base.OnDrag(eventData);
        // The cast binds to y before the division, so this is integer division: y 250.7 and height
        // 100 give 2. The loop adds one line per step until the offset is at most extRow lines
        // ahead of showRow.
        int value = (int)content.localPosition.y / itemHeight;//移动滚动条在scroll frame转的圈数
        while (value - showRow > extRow)
        {
            showRow += 1;//下一排出现增加一排数
            AddNewRow();
        }
        GameDebug.Log("value" + value);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        itemPool.Clear();
    }
}

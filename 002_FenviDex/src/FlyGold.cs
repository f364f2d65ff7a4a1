/*
 * Gold pickup. Fire shows it after zero delay, widens the pickup range to 1.8 and creates an
 * amount label that LateUpdate keeps over the coin. On collection it plays a sound, adds the
 * amount to FlyManager.single.SumGold, refreshes the dungeon page's gold text and hides itself and
 * the label. FastGetGold only adds to the sum.
 */
using UnityEngine;
using ContainerSys;
using UnityEngine.UI;
using UnityEngine.Events;
public class FlyGold : Fly
{
  int amount;//掉落数量
  public int Amount
  {
    get { return amount; }
  }

  GameObject goldLabelObj;
  Vector3 pos;
  public void Fire(Vector3 pos, int amountTo)
  {
    amount = amountTo;
    arrivalDistance = 1.8f;
    this.gameObject.SetActive(true);
    InitFly(pos, 0.0f);
    InitLabel();
  }
  protected override void _arrival()
  {
    base._arrival();
    SoundContainer.single.Play("getgold", 0.8f);
    FlyManager.single.SumGold += amount;
    PagePlayDungeon.obj.txtGoldAmount.text = FlyManager.single.SumGold.ToString();
    this.gameObject.SetActive(false);
    goldLabelObj.SetActive(false);
  }

  private void LateUpdate()
  {
    _update_fly();
    UpdateDistance();
    UpdateLabelPos();
  }

  public void FastGetGold(int amount)
  {
    this.amount = amount;
    FlyManager.single.SumGold += amount;
  }

  void InitLabel()
  {
    goldLabelObj = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("GoldLabel"));
    UtilSys.JUtil.InitTransform(goldLabelObj.transform);
    goldLabelObj.transform.SetParent(PagePlayDungeon.obj.UnitHps.transform);
    Text txt_label = this.goldLabelObj.transform.FindChild("Text").GetComponent<Text>();
    txt_label.text = amount + " " + STR.Get("UI25740");
    pos = transform.FindChild("yiduijinbi").localPosition;
  }

  void UpdateLabelPos()
  {
    if (null == Camera.main)
      return;
    if (null != goldLabelObj)
    {
      Vector3 pos0 = Camera.main.WorldToScreenPoint(pos + new Vector3(0, 0.7f, 0));
      pos0 -= new Vector3(Screen.width / 2, Screen.height / 2, 0);
      // Screen point is re-centred and scaled to a 1136×640 reference: on a 1920×1080 screen,
      // (1440,810) becomes (480,270), then (284,160).
      Vector3 newPos = new Vector3(pos0.x / Screen.width * 1136, pos0.y / Screen.height * 640, 0);
      goldLabelObj.transform.localPosition = newPos;
      goldLabelObj.transform.localScale = new Vector3(1, 1, 1);
    }
  }
}

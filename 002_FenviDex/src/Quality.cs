using UnityEngine;

/// <summary>
/// Put on an object that only shows at some quality levels: it registers with the page manager
/// of its scene, and on every RefreshQuality it shows itself when the shadow quality the player
/// chose (Info.QualityOfShadow, 0 low to 2 high) is at least minQuality.
/// </summary>
public class Quality : MonoBehaviour
{
    public int minQuality = 1;

    void Start()
    {
        if (PageMgr.obj != null)
        {
            PageMgr.obj.RegisterQuality(this);
        }
        Adjust();
    }

    void OnDestroy()
    {
        if (PageMgr.obj != null)
        {
            PageMgr.obj.UnregisterQuality(this);
        }
    }

    public void Adjust()
    {
        gameObject.SetActive(Info.QualityOfShadow >= minQuality);
    }
}

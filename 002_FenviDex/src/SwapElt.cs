/*
 * Replaces a placeholder with a prefab chosen by the EltType name. It copies the placeholder's
 * layout onto the new object and destroys the placeholder. Init also returns the new transform for
 * callers that swap by hand.
 */
using UnityEngine;

public class SwapElt : MonoBehaviour {

    public enum EltType {
        DynamicSlot,
        UnitGaugeSlot,
        UnitListElt,
        ServerListElt,
        GatherTeamElt,
    }

    public EltType type;

    void Awake() {
        if (UIContainer.single == null)
            return;

        Init();
    }

    public Transform Init() {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(type.ToString()));
        obj.name = name;

        RectTransform trNew = (RectTransform)obj.transform;
        trNew.SetParent(transform.parent);
        trNew.SetSiblingIndex(transform.GetSiblingIndex());

        RectTransform trOld = (RectTransform)transform;
        // Measured before resizing, so this is placeholder width over prefab width: 80 over 160
        // gives 0.5, which SwapResizable caps at 1.
        float rate = trOld.rect.width / trNew.rect.width;

        trNew.anchorMin = trOld.anchorMin;
        trNew.anchorMax = trOld.anchorMax;
        trNew.localPosition = trOld.localPosition;
        trNew.localRotation = trOld.localRotation;
        trNew.localScale = trOld.localScale;
        trNew.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, trOld.rect.width);
        trNew.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, trOld.rect.height);
        trNew.pivot = trOld.pivot;

        SwapResizable resizable = obj.GetComponent<SwapResizable>();
        // A prefab carrying SwapResizable is expected to carry a DynamicSlot too.
        if (resizable != null) {
            resizable.resizeRate = rate;
            DynamicSlot slot = obj.GetComponent<DynamicSlot>();
            slot.ResizeElt();
        }

        Destroy(gameObject);
        return obj.transform;
    }
}

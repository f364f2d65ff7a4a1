/*
 * Forwards a click on this object to the nearest parent Page as a command string, "back" unless
 * SetCmd replaced it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BackCommand : MonoBehaviour, IPointerClickHandler
{
    Page page = null;

    private string cmd = "back";

    public void OnPointerClick(PointerEventData eventData)
    {     
         page.ExcuteCommand(cmd);
    }

    public void SetCmd(string cmd)
    {
        this.cmd = cmd;
    }

    void Awake()
    {
        page = GetComponentInParent<Page>();
    }
}

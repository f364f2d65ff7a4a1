/*
 * Shows the icon for one unlockable function: looks up the function's level-limit config by its
 * type value and puts its NormalPic on this object's Image, or logs an error and hides the object
 * when no row exists.
 */
using FastBuf;
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class NewFuncElt : MonoBehaviour
{
    private LJFunType m_eFuncType;

    public void SetFuncType(LJFunType type)
    {
        m_eFuncType = type;
        // The enum value is used directly as the config entry id.
        function_limitlevel_config byEntry = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)type);
        if (byEntry == null)
        {
            GameDebug.LogError("Invalid Function | " + type);
            base.gameObject.SetActive(false);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite(byEntry.NormalPic, base.GetComponent<Image>());
        }
    }

    protected void Awake()
    {
    }
}

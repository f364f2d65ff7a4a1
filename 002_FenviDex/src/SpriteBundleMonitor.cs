/*
 * Ties the sprite shown by an Image to a bundle link in Bundle.single. InstantiateMonitor reuses
 * or adds one monitor on the Image's GameObject, calls UnloadAssetBundleRes for the previous key,
 * sets the sprite and links the GameObject under the new key; OnDestroy makes the same unload
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Monitor a sprite which come from an AssetBundle
/// if Destroyed, the Sprite Ref in this GameObject will be Dec.
/// </summary>
public class SpriteBundleMonitor : MonoBehaviour
{
    public string spriteKeyName;
    public string spriteName;

    private void Awake()
    {
    }
    public static void InstantiateMonitor(Sprite spr, Image img, string name, string keyName)
    {
        var m = img.gameObject.GetComponent<SpriteBundleMonitor>();
        if (m == null)
        {
            m = img.gameObject.AddComponent<SpriteBundleMonitor>();
        }
        // Setting the same name again only logs an error; the old link is still released and
        // relinked.
        if(m.spriteName == name)
        {
            Debug.LogError("Dup Set Sprite " + name);
        }
        m.ReleaseSprite();

        img.sprite = spr;
        m.spriteKeyName = keyName;
        m.spriteName = name;

        Bundle.single.AddLinkAssetBundleRes(m.spriteKeyName, m.gameObject);
    }

    public static string TryGetSpriteName(Image img)
    {
        var sbm = img.gameObject.GetComponent<SpriteBundleMonitor>();
        if(sbm != null)
        {
            return sbm.spriteName;
        }
        return null;
    }

    public void ReleaseSprite()
    {
        if(Bundle.single != null)
        {
            if (!string.IsNullOrEmpty(spriteKeyName))
            {
                Bundle.single.UnloadAssetBundleRes(spriteKeyName, gameObject);
                // Clearing the key makes a second call, such as OnDestroy after a manual release,
                // do nothing; if Bundle.single is null, the key is kept.
                spriteKeyName = null;
            }
        }
    }

    protected void OnDestroy()
    {
        ReleaseSprite();
    }

    private void Dispose()
    {
        ReleaseSprite();
    }

}

/*
 * Singleton that picks a display language from the system language on Awake. It derives from that
 * language a cached sprite index and file-name suffix for localized sprites. It also switches UI
 * Text components under a transform to shrink-to-fit when a flag allows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Localization : XSingleton<Localization>
{
    public enum ELanguage
    {
        ENone=-1,
        EKorean = 1,
        EChinese = 2,
        EEnglish,
        EGerman,
        EMax
    }
    /// <summary>
    /// Holds English until Awake replaces it, so reads made before Awake see English.
    /// </summary>
    ELanguage lan = ELanguage.EEnglish;
    public int LocalSpriteIndex
    {
        get
        {
            LocalTranform();
            return spriteIndex;
        }
    }
    public string LocalSpriteEndName
    {
        get
        {
            LocalTranform();
            return spriteEndName;
        }
    }

    int spriteIndex = -1;
    string spriteEndName = string.Empty;
    /// <summary>
    /// Computes both sprite values once, with -1 marking them as not yet computed. The index is the
    /// enum value minus 2: Chinese 2 gives 0, English 3 gives 1 and German 4 gives 2. Values cached
    /// before Awake stay English even after lan changes.
    /// </summary>
    void LocalTranform()
    {
        if (spriteIndex==-1)
        {
            spriteIndex = (int)CustomLanguage - 2;
            switch (CustomLanguage)
            {
                case ELanguage.EChinese:
                    spriteEndName = "_ch";
                    break;
                case ELanguage.EEnglish:
                    spriteEndName = "_en";
                    break;
                case ELanguage.EGerman:
                    spriteEndName = "_ge";
                    break;
                default:
                    spriteEndName = "_en";
                    break;
            }
        }
    }
    public ELanguage CustomLanguage
    {
        get
        {
            return lan;
        }
    }
    
    /// <param name="transform">宿主</param>
    public void LocalizeText(Transform transform)
    {
        if (false == FPSShow.ShowCNTextStyle)
            return;
        // The true argument includes inactive children.
        Text[] texts = transform.GetComponentsInChildren<Text>(true);
        int length = texts.Length;
        Text text = null;
        for (int i = 0; i < length; i++)
        {
            text = texts[i];
            // Texts that carry TextFit or use one of the excluded fonts keep their own sizing.
            if(null!=text.transform.GetComponent<TextFit>())
                continue;
            //excludes
            if ("Damage" == text.font.name)
                continue;
            if ("FPV" == text.font.name)
                continue;
            if ("wait" == text.font.name)
                continue;

            // Best fit may shrink the text from its current size down to 2 but never grow it.
            // Lines wrap, and vertical overflow is cut off.
            text.resizeTextMaxSize = text.fontSize;
            text.resizeTextMinSize = 2;
            text.resizeTextForBestFit = true;
            text.horizontalOverflow = HorizontalWrapMode.Wrap;
            text.verticalOverflow = VerticalWrapMode.Truncate;
        } 
        return;
    }

    private void Awake()
    {
        // All three Chinese variants map to EChinese, and any language not listed falls back to
        // English.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional )
        {
            lan = ELanguage.EChinese;
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            lan = ELanguage.EEnglish;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            lan = ELanguage.EGerman;
        }
        else
        {
            lan = ELanguage.EEnglish;
        }
        // Keeps the singleton's object alive across scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
    }
}

/*
 * Base for help list entries: it caches its RectTransform for GetHeight, and SetInfo does nothing
 * unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class HelpElt : MonoBehaviour
{
    protected RectTransform rtThis;
    
    protected virtual void Awake()
    {
        rtThis = (RectTransform)transform;
    }

    public virtual float GetHeight()
    { 
        return rtThis.rect.height; 
    }

    public virtual void SetInfo(Help_config info)
    { 
    }
}

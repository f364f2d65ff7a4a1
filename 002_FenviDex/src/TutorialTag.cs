/*
 * Registers each tagged object in a static lookup so others can find it with GetByTag. When the
 * object is tagged, enabled or disabled, it asks PageMgr whether a talk box should start for that
 * tag, but only once account info exists. The last instance to register under a tag is the one
 * returned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class TutorialTag : MonoBehaviour
{
    static Dictionary<string, TutorialTag> tags = new Dictionary<string, TutorialTag>();

    public ContentPoint contentsClick;
    public string tag;
    public Toggle toggleClick;

    private bool m_bVisibleAndEnable = false;

    public bool VisibleAndEnable
    {
        get { return m_bVisibleAndEnable; }
    }

    public static TutorialTag GetByTag(string findTag)
    {
        // A tag nobody has registered gives null instead of a missing-key error.
        if (!tags.ContainsKey(findTag))
            return null;
        return tags[findTag];
    }

    public bool SetTag(string t, System.Action action = null)
    {
        tag = t;
        Activate();

        bool bStartTalk = false;

        if (Info.jAccountInfo != null)
        {
            // The enable-type check runs first. The disable-type check, with the opposite flag,
            // runs only if the first started nothing, and the result reports whether either one
            // did.
            bStartTalk = PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnEnable, tag, false, action);
            if ( bStartTalk==false ) 
                bStartTalk = PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnDisable, tag, true, action);
        }

        return bStartTalk;
    }

    void Activate()
    {
        if (!tags.ContainsKey(tag))
            tags.Add(tag, this);
        else
            tags[tag] = this;
    }

	// Use this for initialization
    void Awake()
    {
        // Without a tag there is no key to register under; SetTag registers the object later.
        if (tag == null)
            return;
        Activate();
    }

    void OnDestroy()
    {
        // Removes the entry only while it still points here, so a newer object registered under
        // the same tag keeps its entry.
        if (tag != null && tags.ContainsKey(tag) && tags[tag] == this)
            tags.Remove(tag);
    }

    private void OnDisable()
    {
        m_bVisibleAndEnable = false;

        if (Info.jAccountInfo != null)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnDisable, tag, false, null);
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnEnable, tag, true, null);
        }
    }

    private void OnEnable()
    {
        m_bVisibleAndEnable = true;

        if (Info.jAccountInfo != null)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnEnable, tag, false, null);
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eObjectOnDisable, tag, true, null);
        }
    }
}

/*
 * Sets a title text from the help entry's description string, replacing any earlier title, and
 * does not resize the element.
 */
using FastBuf;
using UnityEngine.UI;


public class HelpTitleElt : HelpElt
{
    Text textTitle;

    public override void SetInfo(Help_config info)
    {
        textTitle.text = STR.Get(info.Desc);
    }

    protected override void Awake()
    {
        base.Awake();
        Smart.BeginSearch(this);
        textTitle = Smart.CHILD<Text>("Text");
    }
}

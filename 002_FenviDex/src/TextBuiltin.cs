/*
 * Localizes a Text label once at startup: its authored content is treated as a string key and
 * replaced with the looked-up string, after which the component removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBuiltin : MonoBehaviour
{
    Text text;
    TextFit fit;
    public bool useBundleHelper;

    void _set_text(string str)
    {
        // Goes through TextFit when it is present, so the surrounding frame resizes to the
        // localized string.
        if (fit)
            fit.SetText(str);
        else
            text.text = str;
    }
    void Awake()
    {
        text = this.GetComponent<Text>();
        fit = this.GetComponent<TextFit>();
    }

    void Start()
    {
        if (text == null)
        {
            GameDebug.Log("<Color=#ff0000>can not found Text componenet (" + UtilSys.JUtil.GetFullPath(this.transform) + ")</Color>");
            DestroyImmediate(this);
            return;
        }

        // Looks the key up through BundleHelperStr instead of STR when useBundleHelper is set in
        // the Inspector.
        if (!useBundleHelper)
            _set_text(STR.Get(text.text));
        else
            _set_text(BundleHelperStr.GetSTR(text.text));
        DestroyImmediate(this);
    }
}

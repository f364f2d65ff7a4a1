/*
 * Text subclass that adds a bottom colour field, set in the Inspector.
 */
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/TextGradient", 11)]
    public class TextGradient : Text
    {
        public Color m_BottomColor = Color.white;

        public TextGradient()
        {
        }
    }
}

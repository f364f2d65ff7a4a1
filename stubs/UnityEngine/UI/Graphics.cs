// Stand-in for UGUI: Graphic, MaskableGraphic, Text, Image, RawImage, VertexHelper, Outline and the
// canvas components. Nothing is drawn; the state set on them is kept, and Text measures itself
// roughly (half the font size per Latin character, the full size per CJK one).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;
        internal int m_VertexCount;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material ?? s_DefaultMaterial; set => m_Material = value; }
        static readonly Material s_DefaultMaterial = new Material("UI/Default");
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public Canvas canvas => GetComponentInParent<Canvas>();
        /// <summary>
        /// Unity's Graphic returns its white texture here; this stub returns null.
        /// </summary>
        public virtual Texture mainTexture => null;

        // builds the mesh again through OnPopulateMesh (the geometry is only counted)
        public virtual void SetAllDirty()
        {
            // Unity only marks the graphic dirty and rebuilds at the next canvas update, while
            // this stub runs OnPopulateMesh at once and keeps just the vertex count.
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            m_VertexCount = vh.currentVertCount;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            vh.AddVert(new Vector3(r.xMin, r.yMin), m_Color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), m_Color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), m_Color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), m_Color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // fades finish at once: there is no renderer to animate
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unity fades the CanvasRenderer's alpha and leaves color alone, while here color.a
            // itself takes the target value.
            Color c = m_Color; c.a = alpha; m_Color = c;
        }

    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }

    public class VertexHelper
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        readonly List<Color32> m_Colors = new List<Color32>();
        readonly List<Vector2> m_Uv0s = new List<Vector2>();
        readonly List<int> m_Indices = new List<int>();

        internal int currentVertCount => m_Positions.Count;

        public void Clear()
        {
            m_Positions.Clear(); m_Colors.Clear(); m_Uv0s.Clear(); m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Positions.Add(position); m_Colors.Add(color); m_Uv0s.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2);
        }
    }

    public class Outline : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] bool m_BestFit;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] int m_MaxSize = 40;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => m_HorizontalOverflow = value; }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set => m_VerticalOverflow = value; }
        public bool resizeTextForBestFit { get => m_BestFit; set => m_BestFit = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }

        string Plain()
        {
            string s = m_Text ?? "";
            if (!m_RichText) return s;
            return System.Text.RegularExpressions.Regex.Replace(s, "</?(b|i|size|color|material|quad)(=[^>]*)?>", "");
        }

        float CharWidth(char c) => c >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;

        // width of the longest line without wrapping
        public virtual float preferredWidth
        {
            get
            {
                float best = 0f;
                foreach (string line in Plain().Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line) w += CharWidth(c);
                    best = Math.Max(best, w);
                }
                return best;
            }
        }

        // height of the lines, wrapped at the rect's width when wrapping is on
        public virtual float preferredHeight
        {
            get
            {
                float maxW = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : float.MaxValue;
                int lines = 0;
                foreach (string line in Plain().Split('\n'))
                {
                    lines++;
                    float w = 0f;
                    foreach (char c in line)
                    {
                        float cw = CharWidth(c);
                        // This breaks mid-word before the first character that would pass maxW,
                        // where Unity breaks at spaces when it can; e.g. width 20, size 10,
                        // "abcde" gives 2 lines, so 2*10*1.15 = 23.
                        if (w + cw > maxW && w > 0f) { lines++; w = 0f; }
                        w += cw;
                    }
                }
                return lines * m_FontSize * 1.15f * m_LineSpacing;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        Sprite overrideSprite => m_OverrideSprite ?? m_Sprite;
        public Type type { get => m_Type; set => m_Type = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>
        /// With no sprite this gives null, where Unity's Image falls back to the material's texture
        /// or white.
        /// </summary>
        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;

        // the sprite's size becomes the rect's size
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Unity divides the sprite size by pixelsPerUnit, while this stub uses the sprite rect
            // as is.
            rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // screen point to the plane of the rect (no camera: screen space is world space)
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera and the rect's rotation are ignored and this always returns true; Unity
            // casts a ray onto the rect's plane and returns false on a miss.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}

// Stand-in for TextMeshPro (TMPro: TMP_Text, TextMeshPro, TextMeshProUGUI, TMP_InputField, link info, TMP_TextUtilities); not the real package.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string id;
        internal string linkText;

        public string GetLinkID() => id ?? string.Empty;
        public string GetLinkText() => linkText ?? string.Empty;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        // The visible characters (rich-text tags removed).
        internal string parsed = string.Empty;
    }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [NonSerialized] TMP_TextInfo m_textInfo;
        [NonSerialized] string m_parsedFrom;

        public virtual string text { get => m_text; set => m_text = value ?? string.Empty; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public TMP_TextInfo textInfo { get { ForceMeshUpdate(); return m_textInfo; } }

        /// <summary>Re-parses the text: strips rich-text tags and collects &lt;link="id"&gt;…&lt;/link&gt; spans.</summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            if (m_textInfo != null && m_parsedFrom == m_text && !forceTextReparsing) return;
            m_parsedFrom = m_text;
            var info = new TMP_TextInfo();
            var sb = new StringBuilder();
            var links = new List<TMP_LinkInfo>();
            int open = -1;
            string src = m_text ?? string.Empty;
            for (int i = 0; i < src.Length; i++)
            {
                // Any text from '<' to the next '>' is dropped as a tag, even a name TextMeshPro
                // would not recognise and would show as plain text, so characterCount and link
                // indices can differ from TextMeshPro's.
                int close = src[i] == '<' ? src.IndexOf('>', i + 1) : -1;
                if (close < 0) { sb.Append(src[i]); continue; }
                string tag = src.Substring(i + 1, close - i - 1);
                Match m = Regex.Match(tag, "^link\\s*=\\s*[\"']?([^\"']*)[\"']?$", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    links.Add(new TMP_LinkInfo
                    {
                        id = m.Groups[1].Value, linkTextfirstCharacterIndex = sb.Length
                    });
                    open = links.Count - 1;
                }
                else if (tag.Equals("/link", StringComparison.OrdinalIgnoreCase) && open >= 0)
                {
                    var l = links[open];
                    l.linkTextLength = sb.Length - l.linkTextfirstCharacterIndex;
                    l.linkText = sb.ToString(l.linkTextfirstCharacterIndex, l.linkTextLength);
                    links[open] = l;
                    open = -1;
                }
                i = close;
            }
            if (open >= 0)
            {
                var l = links[open];
                l.linkTextLength = sb.Length - l.linkTextfirstCharacterIndex;
                l.linkText = sb.ToString(l.linkTextfirstCharacterIndex, l.linkTextLength);
                links[open] = l;
            }
            info.parsed = sb.ToString();
            info.characterCount = info.parsed.Length;
            info.linkInfo = links.ToArray();
            info.linkCount = links.Count;
            m_textInfo = info;
        }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] protected TMP_Text m_TextComponent;

        public TMP_Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        /// <summary>A changed value is shown on textComponent.</summary>
        public string text { get => m_Text; set => SetText(value); }

        void SetText(string value)
        {
            value ??= string.Empty;
            // Setting a new value raises no value-changed event here, whereas TextMeshPro's input
            // field invokes onValueChanged.
            if (m_Text == value) return;
            m_Text = value;
            if (m_TextComponent != null) m_TextComponent.text = value;
        }
    }

    /// <summary>
    /// Hit tests on a plain layout: the visible characters on one line, each rect.width / characterCount wide,
    /// left to right across the text's rect, the line (fontSize high, at most the rect height) centred vertically.
    /// </summary>
    public static class TMP_TextUtilities
    {
        /// <summary>
        /// Unlike TextMeshPro, which tests against each link character's laid-out quad, this uses
        /// only the even single-line layout from Layout, so wrapped text or text with differing
        /// glyph widths is not matched as drawn on screen.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var info = text.textInfo;
            if (info.linkCount == 0 || !Layout(text, out Rect r, out float cw, out float lineH)) return -1;
            var rt = text.transform as RectTransform;
            Vector2 local;
            if (rt != null)
            {
                if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, camera, out local)) return -1;
            }
            else
            {
                Vector3 world = camera != null ? camera.ScreenToWorldPoint(new Vector3(position.x, position.y, camera.WorldToScreenPoint(text.transform.position).z)) : position;
                Vector3 l = text.transform.InverseTransformPoint(world);
                local = new Vector2(l.x, l.y);
            }
            if (Mathf.Abs(local.y - r.center.y) > lineH / 2f) return -1;
            for (int i = 0; i < info.linkCount; i++)
            {
                var li = info.linkInfo[i];
                float x0 = r.xMin + li.linkTextfirstCharacterIndex * cw;
                if (local.x >= x0 && local.x <= x0 + li.linkTextLength * cw) return i;
            }
            return -1;
        }

        // Local rect of the text, character width and line height of the plain layout.
        internal static bool Layout(TMP_Text text, out Rect r, out float charWidth, out float lineHeight)
        {
            int n = text.textInfo.characterCount;
            var rt = text.transform as RectTransform;
            Vector2 size = rt != null ? rt.sizeDelta : Vector2.zero, pivot = rt != null ? rt.pivot : new Vector2(0.5f, 0.5f);
            float fs = text.fontSize > 0 ? text.fontSize : 36f;
            if (size.x <= 0) size.x = n * fs * 0.6f;
            if (size.y <= 0) size.y = fs * 1.2f;
            r = new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            charWidth = n > 0 ? size.x / n : 0f;
            lineHeight = Mathf.Min(fs, size.y);
            return n > 0;
        }

        // Local point at the middle of a link's characters in the plain layout.
        internal static Vector2 LinkCenter(TMP_Text text, int linkIndex)
        {
            var li = text.textInfo.linkInfo[linkIndex];
            Layout(text, out Rect r, out float cw, out _);
            return new Vector2(r.xMin + (li.linkTextfirstCharacterIndex + li.linkTextLength / 2f) * cw, r.center.y);
        }
    }
}

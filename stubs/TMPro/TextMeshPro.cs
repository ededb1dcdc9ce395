// Stand-in for TextMesh Pro: keeps its text, colour and visible-character count and does no
// layout (one page, nothing overflows). The host shows the visible text of active ones.
using UnityEngine;

namespace TMPro
{
    public class TMP_SpriteAsset : Object { }

    public class TMP_TextInfo
    {
        public int pageCount = 1;
    }

    public class TextMeshPro : Behaviour
    {
        string content = "";
        public Color color = Color.white;
        public int maxVisibleCharacters = 99999;
        public int pageToDisplay = 1;
        public TMP_SpriteAsset spriteAsset;
        public readonly TMP_TextInfo textInfo = new TMP_TextInfo();
        public int firstOverflowCharacterIndex { get { return -1; } }
        public string text { get { return content; } set { content = value ?? ""; } }
        public void SetText(string t) { text = t; }
        /// <summary>The part of the text a reader would see.</summary>
        public string VisibleText { get { return content.Length > maxVisibleCharacters ? content.Substring(0, System.Math.Max(maxVisibleCharacters, 0)) : content; } }
    }
}

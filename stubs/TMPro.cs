/*
 * Stand-in for TextMeshPro, the engine's text renderer: only the members this project calls.
 * Nothing is drawn; a text's preferred size is a plain formula from its length and font size.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset { }

    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset { get; } = new();
    }

    public enum TextAlignmentOptions { Center, MidlineLeft, MidlineRight }

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36, fontSizeMin, fontSizeMax, characterSpacing;
        public bool enableAutoSizing;
        public TextAlignmentOptions alignment;

        public Vector2 GetPreferredValues(string text) => new(text.Length * fontSize * 0.6f, fontSize * 1.2f);
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public RectTransform textViewport;
        public TextMeshProUGUI textComponent;
        public UnityEvent<string> onSubmit = new();
    }
}

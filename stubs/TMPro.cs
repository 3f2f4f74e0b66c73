// Stand-in for TextMeshPro: text components and the input field, with only what src/ calls.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        internal override string Describe() => $"text=\"{text}\"";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
        internal override string Describe() => $"input=\"{text}\"";
    }
}

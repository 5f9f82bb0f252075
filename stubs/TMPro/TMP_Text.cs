// Stand-in for TextMesh Pro's TMP_Text: the text and how many of its characters show; the text
// info (ForceMeshUpdate) counts the characters left when rich-text tags are taken out.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : MonoBehaviour
    {
        private static readonly Regex Tag = new Regex("<[^<>]+>");

        public string text = string.Empty;
        public int maxVisibleCharacters = 99999;
        private readonly TMP_TextInfo info = new TMP_TextInfo();

        public TMP_TextInfo textInfo
        {
            get { return info; }
        }

        public void ForceMeshUpdate()
        {
            info.characterCount = Tag.Replace(text ?? string.Empty, string.Empty).Length;
        }
    }
}

// Stand-in for TextMeshPro's TMP_Text: text (printed when set), maxVisibleCharacters and the
// character count that ForceMeshUpdate refreshes.
using UnityEngine;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] string content = "";
        public int maxVisibleCharacters = 99999;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text
        {
            get => content;
            set
            {
                content = value ?? "";
                if (content != "" && !Engine.Loading) Engine.Log($"text {name}: {content}");
            }
        }

        public void ForceMeshUpdate() => textInfo.characterCount = content.Length;
    }
}

/*
 * Editor-created asset holding one answer's display text.
 */
using UnityEngine;

namespace DeathLoop
{
    [CreateAssetMenu(menuName = "Question/Answer")]
    public class Answer : ScriptableObject
    {
        [TextArea] public string content;
    }
}

/*
 * Question asset: lookup id, prompt text, answer choices and the single answer counted as correct.
 */
using UnityEngine;

namespace DeathLoop
{
    [CreateAssetMenu(menuName = "Question/Question")]
    public class Question : ScriptableObject
    {
        public string id;
        [TextArea] public string questionContent;
        public Answer answerTarget;
        public Answer[] answers;
    }
}

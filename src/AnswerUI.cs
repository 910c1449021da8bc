/*
 * One answer row: shows an Answer's text and, when its button is clicked, passes that Answer to
 * the shared question manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DeathLoop
{
    public class AnswerUI : MonoBehaviour
    {
        public Button button;
        private Answer answer;
        public TMP_Text txtContent;
        
        private void Start()
        {
            button.onClick.AddListener(ChooseAnswer);
        }

        /// <summary>
        /// Must run before any click, since ChooseAnswer forwards the stored answer.
        /// </summary>
        public void Init(Answer setAnswer)
        {
            answer = setAnswer;
            txtContent.text = answer.content;
        }

        public void ChooseAnswer()
        {
            GameManager.Instance.questionManager.ChooseAnswer(answer);
        }
    }
}

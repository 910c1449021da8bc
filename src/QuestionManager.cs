/*
 * Runs one quiz question at a time. StartQuestion finds a question by id, shows the panel, builds
 * one answer row per choice and stores the two callbacks. A row's click calls ChooseAnswer, which
 * fires the matching callback, then clears the state and hides the panel so another question can
 * start.
 */
using System;
using TMPro;
using UnityEngine;

namespace DeathLoop
{
    public class QuestionManager : MonoBehaviour
    {
        public Question[] questions;
        private Question currentQuestion;
        System.Action trueAnswer, falseAnwer;
        [Header("Prefabs")]
        public GameObject questionPanel;
        public TMP_Text txtQuestion;
        public GameObject answerPrefab;
        public Transform gridSave;

        public void StartQuestion(string id, System.Action trueAnswer = null, System.Action falseAnwer = null)
        {
            // Only one question may run; a second start is logged and ignored, and the first
            // question's callbacks are kept.
            if (currentQuestion)
            {
                Debug.LogError("Đã có Question đang chạy: " + currentQuestion.id);
                return;
            }
            currentQuestion = GetQuestion(id);
            if (!currentQuestion)
            {
                Debug.LogError("Không tìm thấy: " + id);
                return;
            }
            questionPanel.SetActive(true);
            CreateAnswer();
            this.trueAnswer = trueAnswer;
            this.falseAnwer = falseAnwer;
        }

        Question GetQuestion(string id)
        {
            // Returns the first question whose id matches, or null if none does.
            return Array.Find(questions, s => s.id == id);
        }

        public void CreateAnswer()
        {
            txtQuestion.text = currentQuestion.questionContent;
            // Removes the answer rows left from the previous question.
            foreach (Transform old in gridSave)
            {
                Destroy(old.gameObject);
            }
            foreach (var ans in currentQuestion.answers)
            {
                Instantiate(answerPrefab, gridSave).GetComponent<AnswerUI>().Init(ans);
            }
        }

        public void ChooseAnswer(Answer answerChose)
        {
            // Reference comparison: the chosen asset must be the answerTarget asset itself, not
            // just one with the same text.
            if (answerChose == currentQuestion.answerTarget)
            {
                trueAnswer?.Invoke();
                
            }
            else
            {
                falseAnwer?.Invoke();
            }
            currentQuestion = null;
            trueAnswer = null;
            falseAnwer = null;
            questionPanel.SetActive(false);
        }
    }
}

/*
 * Reveals text one character at a time by tweening TMP's maxVisibleCharacters, with a shared
 * typing sound playing meanwhile; ShowFull ends the reveal on completion or when called early, and
 * isRunning marks which state applies.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DeathLoop
{
    public class CVChatbox : MonoBehaviour
    {
        public string targetId;
        public TMP_Text txtContent;
        public Image chatBox;
        public bool isRunning = false;
        public GameObject container;
        public float speed = 10;
        public void Show(string content)
        {
            SoundManager.Instance.typingSource.Play();
            container.SetActive(true);
            txtContent.text = "";
            
            isRunning = true;
            // Kills an earlier reveal on this text so two tweens never drive maxVisibleCharacters
            // at once.
            txtContent.DOKill();
            txtContent.text = content;
            
            txtContent.maxVisibleCharacters = 0;
            
            // Rebuilds the mesh so characterCount reflects the new content before the duration is
            // derived.
            txtContent.ForceMeshUpdate();
            int totalCharCount = txtContent.textInfo.characterCount;
            
            // Speed is characters per second: 50 characters at speed 10 gives a 5-second reveal.
            var duration = totalCharCount / speed;
            
            DOTween.To(() => txtContent.maxVisibleCharacters, x => txtContent.maxVisibleCharacters = x, totalCharCount, duration)
                       .SetTarget(txtContent)
                        .SetEase(Ease.Linear)
                        .OnComplete(() => 
                        {
                            ShowFull();
                        });
        }
        public void ShowFull()
        {
            txtContent.DOKill();
            // int.MaxValue lifts the cap so every character shows.
            txtContent.maxVisibleCharacters = int.MaxValue;
            isRunning = false;
            SoundManager.Instance.typingSource.Stop();
        }
        public void Hide()
        {
            // Completes a reveal still running, so its ShowFull stops the typing sound.
            txtContent.DOKill(true);
            container.SetActive(false);
        }
    }
}

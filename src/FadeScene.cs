/*
 * Drives a screen transition by tweening two shader floats, one horizontal and one vertical
 * progress, on a private copy of an Image's material. Start copies the material and zeroes both
 * values. Each public fade runs a one-second InOutCubic tween of one or both values toward 1 or 0.
 * Fading toward 1 makes the image block raycasts. Finishing a fade toward 0 resets both values and
 * stops the blocking. Context-menu entries call each fade for testing in the editor.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeathLoop
{
    public class FadeScene : MonoBehaviour
    {
        [Header("UI Manager")]
        public Image transitionImage;
        /// <summary>
        /// The fade methods all use this copy, so they need Start to have run with an image
        /// assigned.
        /// </summary>
        private Material mat;

        private static readonly int ProgressHID = Shader.PropertyToID("_ProgressH");
        private static readonly int ProgressVID = Shader.PropertyToID("_ProgressV");

      
        private void Start()
        {
            if (transitionImage != null)
            {
                // Instantiating keeps the tweens from changing the shared material asset or other
                // images that use it.
                mat = Instantiate(transitionImage.material);
                transitionImage.material = mat;
                ResetFade();
            }
        }
        private void ResetFade()
        {
            mat.SetFloat(ProgressHID, 0);
            mat.SetFloat(ProgressVID, 0);
            transitionImage.raycastTarget = false;
        }
      
        public void FadeInHorizontal() => AnimateFade(ProgressHID, 1);
        public void FadeOutHorizontal() => AnimateFade(ProgressHID, 0);

        public void FadeInVertical(Action callback = null) => AnimateFade(ProgressVID, 1, callback);

        public void FadeOutVertical(Action callback = null) => AnimateFade(ProgressVID, 0, callback);


        public void FadeInAll()
        {
            transitionImage.raycastTarget = true;
            Sequence seq = DOTween.Sequence();
            seq.Join(AnimatePropertyTween(ProgressHID, 1f));
            seq.Join(AnimatePropertyTween(ProgressVID, 1f));
            seq.OnComplete(() => Debug.Log("Đã đóng 4 phía!"));
        }

        public void FadeOutAll()
        {
            // Unlike FadeInAll, raycast blocking stays on until both tweens finish and ResetFade
            // runs.
            Sequence seq = DOTween.Sequence();
            seq.Join(AnimatePropertyTween(ProgressHID, 0f));
            seq.Join(AnimatePropertyTween(ProgressVID, 0f));
            seq.OnComplete(() =>
            {
                ResetFade();
            });
        }

        private void AnimateFade(int propertyID, float targetValue, Action callback = null)
        {
            // A target above 0.5 counts as fading in. For example, 1 turns on raycast blocking
            // before the tween starts. A target of 0 keeps blocking on until the tween completes.
            if (targetValue > 0.5f) transitionImage.raycastTarget = true;
            AnimatePropertyTween(propertyID, targetValue).OnComplete(() =>
            {
                if (targetValue < 0.5f) ResetFade();
                
                Debug.Log($"Hoàn tất Fade {targetValue}");
                callback?.Invoke();
            });
        }
        
        private Tween AnimatePropertyTween(int propertyID, float targetValue)
        {
            return DOTween.To(() => mat.GetFloat(propertyID), x => mat.SetFloat(propertyID, x)
                    , targetValue, 1).SetEase(Ease.InOutCubic);
            
        }
        
        [ContextMenu("Test In - Ngang")]
        public void TestInH() => FadeInHorizontal();

        [ContextMenu("Test Out - Ngang")]
        public void TestOutH() => FadeOutHorizontal();

        [ContextMenu("Test In - Dọc")]
        public void TestInV() => FadeInVertical();

        [ContextMenu("Test Out - Dọc")]
        public void TestOutV() => FadeOutVertical();

        [ContextMenu("Test In - Cả 4")]
        public void TestInAll() => FadeInAll();

        [ContextMenu("Test Out - Cả 4")]
        public void TestOutAll() => FadeOutAll();
    }
}

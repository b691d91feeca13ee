/*
 * Fades a full-screen canvas group to and from black through one static instance, in coroutines
 * that finish when the DOTween fade stops playing. A later duplicate destroys its own GameObject
 * in Awake.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace PsychoticBathtub.Effects
{
    public class ScreenFader : MonoBehaviour
    {
        private CanvasGroup _canvasGroup;

        private static ScreenFader _instance;

        public static ScreenFader Get()
        {
            return _instance;
        }

        private void Awake()
        {
            if (_instance != null)
            {
                Destroy( gameObject );
                return;
            }

            _instance     = this;
            _canvasGroup = GetComponentInChildren<CanvasGroup>();
        }

        /// <summary>
        /// Input is blocked as soon as the fade starts, not after it ends; yield return this
        /// coroutine to wait until the screen is black.
        /// </summary>
        public IEnumerator FadeToBlack( float duration = .5f )
        {
            var tween = _canvasGroup.DOFade( 1f, duration );
            
            _canvasGroup.interactable   = true;
            _canvasGroup.blocksRaycasts = true;

            while (tween.IsPlaying())
            {
                yield return null;
            }
        }
        
        public IEnumerator FadeInFromBlack( float duration = .5f )
        {
            var tween = _canvasGroup.DOFade( 0f, duration );
            
            // Input is released as soon as the fade back starts.
            _canvasGroup.interactable   = false;
            _canvasGroup.blocksRaycasts = false;

            while( tween.IsPlaying() )
            {
                yield return null;
            }
        }
    }
}

using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using PsychoticBathtub.Sprite;

namespace PsychoticBathtub.Gameplay
{
    /// <summary>
    /// Hover brightens the button and plays its frame animation; leaving dims it and resets to the
    /// first frame.
    /// </summary>
    [RequireComponent( typeof( SpriteFrameAnimation ) )]
    [RequireComponent( typeof( SpriteFader ) )]
    public class SpriteFrameButton : Button
    {
        [Header("Styling")]
        [SerializeField]
        private Color defaultColor = new Color( 1f, 1f, 1f, 0.35f );
        [SerializeField]
        private Color activeColor  = Color.white;

        #region Private Fields
        
        // Sprite Frame Animation
        private SpriteFrameAnimation _spriteFrameAnimation;
        // Sprite fader.
        private SpriteFader          _spriteFader;

        #endregion
        private void Start()
        {
            _spriteFrameAnimation = GetComponent<SpriteFrameAnimation>();
            _spriteFader          = GetComponent<SpriteFader>();
            
            // Done in Start so the fader's own Start has already run.
            _spriteFader.SetColor( defaultColor );
        }

        // DO NOT MARK AS PRIVATE, this methods needs to keep the same name and public status in order to override correctly
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            _spriteFader.SetColor( activeColor );
            _spriteFrameAnimation.Play();
        }

        // DO NOT MARK AS PRIVATE, this methods needs to keep the same name and public status in order to override correctly
        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            // Stop also resets the animation to its first frame, unlike Pause.
            _spriteFader.SetColor( defaultColor );
            _spriteFrameAnimation.Stop();
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // This make sure that we are not interacting with something that is currently on transit
            if (_spriteFader.IsFading)
            {
                return;
            }

            base.OnPointerClick(eventData);
        }
    }
}

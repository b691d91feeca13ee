/*
 * Gives one Color and Sprite interface over whichever of SpriteRenderer or Image sits on a
 * component's GameObject. Initialize looks up both and binds the four delegates to the one it
 * finds, so later reads and writes go straight to that renderer without type checks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PsychoticBathtub.Sprite
{
    public class GenericSpriteComponent
    {
        private SpriteRenderer    _spriteRenderer;
        private Image             _image;
        
        private GameObject _gameObject;

        private bool _hasSpriteRenderer;
        private bool _hasImage;
        
        /// <summary>
        /// These delegates stay unset until SetupDelegates binds them, so Color and Sprite depend
        /// on exactly one renderer being present.
        /// </summary>
        private Func<Color> GetColor;
        private Action<Color> SetColor;

        private Func<UnityEngine.Sprite> GetSprite;
        private Action<UnityEngine.Sprite> SetSprite;

        public Color Color
        {
            get => GetColor();
            set => SetColor(value);
        }

        public UnityEngine.Sprite Sprite
        {
            get => GetSprite();
            set => SetSprite(value);
        }

        public GenericSpriteComponent(Component component)
        {
            _gameObject = component.gameObject;
            Initialize();
        }

        /// <summary>
        /// This is public so it can be called again; it re-reads both components and rebinds the
        /// delegates, for example after an Image is added at run time.
        /// </summary>
        public void Initialize()
        {
            _spriteRenderer    = _gameObject.GetComponent<SpriteRenderer>();
            _image          = _gameObject.GetComponent<Image>();

            _hasSpriteRenderer = _spriteRenderer != null;
            _hasImage          = _image != null;

            SetupDelegates();
        }

        private void SetupDelegates()
        {
            // With both renderers present nothing is bound, and with neither present none of the
            // branches below runs.
            if (_hasSpriteRenderer && _hasImage)
            {
                Debug.LogError("GenericSpriteComponent only allows one component to render a sprite, please make sure that the game object has either a SpriteRenderer or an Image component attached.");
                return;
            }
            
            if (_hasSpriteRenderer)
            {
                GetColor = () => _spriteRenderer.color;
                SetColor = color => _spriteRenderer.color = color;

                GetSprite = () => _spriteRenderer.sprite;
                SetSprite = sprite => _spriteRenderer.sprite = sprite;
            }

            if (_hasImage)
            {
                GetColor = () => _image.color;
                SetColor = color => _image.color = color;

                GetSprite = () => _image.sprite;
                SetSprite = sprite => _image.sprite = sprite;
            }
        }
    }
}

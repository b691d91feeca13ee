/*
 * Fades the alpha of the object's SpriteRenderer or Image with DOTween, keeping at most one fade
 * tween alive and reporting IsFading until it completes. The wrapped renderer is created lazily
 * and forced in Awake, which also records the colour FadeIn returns to; Start can then hide the
 * sprite and fade it back in.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace PsychoticBathtub.Sprite
{
    public class SpriteFader : MonoBehaviour
{
    [SerializeField]
    private bool startInvisible = true;
    [SerializeField]
    private bool autoFadeIn = true;
    [SerializeField]
    private float defaultFadeTime = 1f;
    private Color _defaultColor;
    private bool _isFading;
    private bool _applyNewColor;
    private GenericSpriteComponent _spriteComponent;
    /// <summary>
    /// FadeIn sets this flag and FadeOut clears it, so SetColor cuts short only fade-ins.
    /// </summary>
    private bool _canCancelFade;
    
    private GenericSpriteComponent SpriteComponent
    {
        get
        {
            if (_spriteComponent == null)
            {
                _spriteComponent = new GenericSpriteComponent(this);
                // Taken once, before Start sets the alpha to 0, so FadeIn returns to the sprite's
                // own alpha.
                _defaultColor = _spriteComponent.Color;
            }
            return _spriteComponent;
        }
    }

    public bool IsFading => _isFading;

    public float Alpha
    {
        get => SpriteComponent.Color.a;
        set => SetAlpha(value);
    }

    private void Awake()
    {
        if (_spriteComponent == null)
        { 
            _ = SpriteComponent;
        }
    }
    
    private void Start()
    {
        if (startInvisible || autoFadeIn)
        {
            SetAlpha(0f);
        }

        if (autoFadeIn)
        {
            FadeIn(defaultFadeTime);
        }
    }

    private void SetAlpha(float alpha)
    {
        var currentColor = SpriteComponent.Color;
        currentColor.a = alpha;
        SpriteComponent.Color = currentColor;
    }

    public void SetColor( Color color )
    {
        // A running fade-in is finished first so its tween cannot overwrite the new colour; a
        // fade-out keeps running.
        if (IsFading && _canCancelFade)
        {
            _fadeTween.Complete();
        }

        SpriteComponent.Color = color;
    }

    private TweenerCore<Color, Color, ColorOptions> DOFade( float endValue, float duration )
    {
        TweenerCore<Color, Color, ColorOptions> t = DOTween.ToAlpha( 
            () => SpriteComponent.Color,
            x => SpriteComponent.Color = x,
            endValue,
            duration
        );
        // Tagging the tween with the sprite wrapper as its target lets DOTween's target-based
        // calls find it.
        t.SetTarget(SpriteComponent);
        return t;
    }
    
    public void FadeIn( float duration = 0f )
    {
        _canCancelFade = true;
        Fade(_defaultColor.a, duration);
    }
    
    public void Fade( float alpha, float duration = 0f )
    {
        // A zero duration means the default, so Fade(0.5f) runs over defaultFadeTime, which is 1
        // second unless changed in the inspector.
        if (duration == 0f)
        {
            duration = defaultFadeTime;
        }

        _isFading = true;
        // Killing the previous tween first leaves one fade in control; onComplete clears IsFading.
        _fadeTween?.Kill();
        _fadeTween = DOFade( alpha, duration );
        _fadeTween.onComplete = () =>
        {
            _isFading = false;
        };
    }

    public void FadeIn35( float duration = 0f )
    {
        // Makes 0.35 the alpha that this and later FadeIns go to.
        _defaultColor.a = 0.35f;
        FadeIn(duration);
    }
    
    public void FadeIn100( float duration = 0f )
    {
        // Goes to full opacity without changing the FadeIn target or the cancel flag.
        Fade(1f, duration);
    }
    
    public void FadeOut( float duration = 0f )
    {
        _canCancelFade = false;
        Fade(0f, duration);
    }

    TweenerCore<Color, Color, ColorOptions> _fadeTween;
}
}

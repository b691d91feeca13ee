/*
 * Cycles the object's SpriteRenderer or Image through a serialized sprite array, one frame every
 * frameTime seconds, from a coroutine. Enabling starts it when autoplay is set, and disabling
 * stops it back on the first frame. Play, Pause and Stop share a single coroutine handle, so at
 * most one animation coroutine runs at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace PsychoticBathtub.Sprite
{
    /// <summary>
    /// Loop wraps from the last frame back to the first; PingPong reverses direction at either end.
    /// </summary>
    public enum LoopCycle
    {
        Loop,
        PingPong
    }
}

namespace PsychoticBathtub.Sprite
{
    public class SpriteFrameAnimation : MonoBehaviour
{
    [Header("Animation")]
    [SerializeField]
    private bool autoplay = true;
    [SerializeField]
    private bool loop = true;
    [SerializeField]
    private LoopCycle loopCycle;
    [SerializeField]
    private float frameTime = 0.2f;
    [SerializeField]
    private UnityEngine.Sprite[] frames;
    private GenericSpriteComponent _spriteComponent;
    public float FrameTime
    {
        get => frameTime;
        set { frameTime = value; }
    }
    private Color _defaultColor;
    private int _currentFrameIndex;
    private int _animationDirection = 1;
    private bool _animate;
    private Coroutine _animateCoroutine;
    
    private void Awake()
    {
        // The frames array needs at least one sprite, because the first one is shown here.
        _spriteComponent = new GenericSpriteComponent(this)
        {
            Sprite = frames[_currentFrameIndex]
        };
        _defaultColor = _spriteComponent.Color;
    }
    
    private void OnEnable()
    {
        if (autoplay) Play();
    }

    private void OnDisable()
    {
        Stop();
    }
    
    private void StartAnimate()
    {
        if (_animateCoroutine != null)
        {
            return;
        }

        _animate = true;
        if (loop)
        {
            _animateCoroutine = StartCoroutine( AnimateLoop() );
        }
        else
        {
            _animationDirection = 1;
            _animateCoroutine = StartCoroutine( Animate() );
        }
    }

    private void StopAnimate()
    {
        if (_animateCoroutine == null)
        {
            return;
        }
        
        StopCoroutine( _animateCoroutine );
        _animateCoroutine = null;
        _animate = false;
    }

    private IEnumerator AnimateLoop()
    {
        while (_animate)
        {
            // With three frames, PingPong shows 1, 2, 1, 0, 1, 2 starting from index 0, flipping
            // at the last frame and at frame 0 when heading back.
            if (loopCycle == LoopCycle.PingPong &&
                (_currentFrameIndex == frames.Length - 1 || (_currentFrameIndex == 0 && _animationDirection < 0)))
            {
                _animationDirection = -_animationDirection;
            }
            ChangeFrame( _currentFrameIndex + _animationDirection );
            yield return new WaitForSeconds( frameTime );
        }
    }
    
    private IEnumerator Animate()
    {
        while (_animate)
        {
            int newIndex = ChangeFrame( _currentFrameIndex + _animationDirection );
            if (newIndex == frames.Length - 1)
            {
                // A one-shot run ends on the last frame, so with four frames it shows 1, 2, 3 from
                // frame 0, then stops one frameTime later; clearing the handle below lets Play
                // restart it.
                _animate = false;
            }
            yield return new WaitForSeconds( frameTime );
        }
        _animateCoroutine = null;
    }
    
    private int ChangeFrame( int frameIndex )
    {
        // Out-of-range indexes wrap: one past the end becomes 0, and -1 becomes the last frame.
        if (frameIndex >= frames.Length)
        {
            frameIndex = 0;
        }

        if (frameIndex < 0)
        {
            frameIndex = frames.Length - 1;
        }
        
        _currentFrameIndex = frameIndex;
        UpdateSprite();
        
        return frameIndex;
    }

    private void UpdateSprite()
    {
        _spriteComponent.Sprite = frames[_currentFrameIndex];
    }

    public void Play()
    {
        StartAnimate();
    }

    public void Pause()
    {
        StopAnimate();
    }

    public void Stop()
    {
        StopAnimate();
        _currentFrameIndex = 0;
        UpdateSprite();
    }

    public void SetSprites( UnityEngine.Sprite[] sprites )
    {
        // The shown sprite is not replaced until the next frame change or Stop.
        _currentFrameIndex = 0;
        frames = sprites;
    }
}
}

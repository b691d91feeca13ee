/*
 * Tweens the transform between two Euler rotations with DOTween: Play heads to endRotation and
 * Reverse heads to startRotation, always over the full duration. A still-playing tween is killed
 * before a new one starts, and Stop also snaps to startRotation.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Serialization;

namespace PsychoticBathtub.Sprite
{
    public class SpriteRotateAnimation : MonoBehaviour
{
    [SerializeField]
    private Vector3 startRotation;
    [SerializeField]
    private Vector3 endRotation;
    [SerializeField]
    private float duration = 0.5f;
    private bool _forward = true;

    public void Play()
    {
        _forward = true;
        StartAnimate();
    }
    
    public void Reverse()
    {
        _forward = false;
        StartAnimate();
    }
    
    public void Stop()
    {
        if (_rotateTween != null && _rotateTween.IsPlaying())
        {
            _rotateTween.Kill();
        }

        transform.rotation = Quaternion.Euler(startRotation);
    }
    
    private void StartAnimate()
    {
        if (_rotateTween != null && _rotateTween.IsPlaying())
        {
            _rotateTween.Kill();
        }
        
        // _forward chooses the end rotation, so calling Reverse mid-play turns back from wherever
        // the object is.
        Vector3 rotation = _forward ? endRotation : startRotation;
        _rotateTween      = transform.DORotate( rotation, duration );
    }

    TweenerCore<Quaternion, Vector3, QuaternionOptions> _rotateTween;
}
}

// Stand-in for the DOTween tween library (DG.Tweening): DOTween only runs inside the Unity engine, so
// this is a plain replacement with only the calls that the project makes. A tween eases with OutQuad,
// DOTween's default, and moves on each frame that the stand-in engine runs.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Moves a value from where it was to its end value over its duration; once completed or
    /// killed it is no longer playing.
    /// </summary>
    public class Tween
    {
        private float _elapsed;
        private bool _playing = true;
        internal float duration;
        internal Action<float> apply;
        internal object target;

        public TweenCallback onComplete;

        public bool IsPlaying() => _playing;

        public void Kill()
        {
            _playing = false;
        }

        public void Complete()
        {
            if (!_playing) return;
            _playing = false;
            apply(1f);
            onComplete?.Invoke();
        }

        internal void Update(float deltaTime)
        {
            _elapsed += deltaTime;
            if (_elapsed >= duration)
            {
                Complete();
                return;
            }
            float t = _elapsed / duration;
            apply(1f - (1f - t) * (1f - t));
        }
    }

    /// <summary>Makes tweens and moves the playing ones each frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter,
            float endValue, float duration)
        {
            float start = getter().a;
            return Play(new TweenerCore<Color, Color, ColorOptions>(), duration, t =>
            {
                Color color = getter();
                color.a = Lerp(start, endValue, t);
                setter(color);
            });
        }

        internal static T Play<T>(T tween, float duration, Action<float> apply) where T : Tween
        {
            tween.duration = duration;
            tween.apply = apply;
            _tweens.Add(tween);
            return tween;
        }

        internal static float Lerp(float from, float to, float t) => from + (to - from) * t;

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.IsPlaying()) tween.Update(deltaTime);
            }
            _tweens.RemoveAll(t => !t.IsPlaying());
        }

        internal static void Clear()
        {
            _tweens.Clear();
        }
    }

    /// <summary>Tweens of the engine's components.</summary>
    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTween.Play(new Tween(), duration, t => target.alpha = DOTween.Lerp(start, endValue, t));
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target,
            Vector3 endValue, float duration)
        {
            Vector3 start = target.rotation.eulerAngles;
            return DOTween.Play(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), duration,
                t => target.rotation = Quaternion.Euler(new Vector3(DOTween.Lerp(start.x, endValue.x, t),
                    DOTween.Lerp(start.y, endValue.y, t), DOTween.Lerp(start.z, endValue.z, t))));
        }
    }

    /// <summary>Settings chained onto a tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween typed by its value, the value that it is set with, and its options.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tween
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a colour tween.</summary>
    public struct ColorOptions
    {
    }

    /// <summary>Options of a rotation tween.</summary>
    public struct QuaternionOptions
    {
    }
}

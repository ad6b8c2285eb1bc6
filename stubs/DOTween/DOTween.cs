// Stand-in for the DOTween tweening library (own small replacement): DOMove, DOScale, DOFade, DOText, SetEase, OnComplete, advanced by Engine.FrameHooks.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub defines only these four eases; DOTween has many more.
    /// </summary>
    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        InOutBack
    }

    public enum ScrambleMode
    {
        All
    }

    /// <summary>
    /// One running tween: writes _apply(eased progress) every frame until its duration has
    /// passed, then writes the end value (progress 1) and calls OnComplete. A tween whose
    /// target was destroyed is dropped without completing.
    /// </summary>
    public class Tween
    {
        #region Fields
        private const float c_Overshoot = 1.70158f;

        private static readonly List<Tween> s_Running = new List<Tween>();
        private static readonly List<Tween> s_Pending = new List<Tween>();
        private static readonly Action<float> s_Hook = Advance;
        private static readonly Action s_ResetHook = Clear;

        private readonly UnityEngine.Object m_Target;
        private readonly float m_Duration;
        private readonly Action<float> m_Apply;
        private float m_Elapsed;
        /// <summary>
        /// This stub defaults to Linear, while DOTween defaults to OutQuad unless its settings
        /// change that.
        /// </summary>
        private Ease m_Ease = Ease.Linear;
        private TweenCallback m_OnComplete;
        #endregion

        internal Tween(UnityEngine.Object _target, float _duration, Action<float> _apply)
        {
            m_Target = _target;
            m_Duration = _duration;
            m_Apply = _apply;
            // Started next frame: the tween ends _duration after the frame that made it.
            s_Pending.Add(this);
            if (!Engine.FrameHooks.Contains(s_Hook))
            {
                Engine.FrameHooks.Add(s_Hook);
            }
            if (!Engine.ResetHooks.Contains(s_ResetHook))
            {
                Engine.ResetHooks.Add(s_ResetHook);
            }
        }

        #region Chaining
        public Tween SetEase(Ease _ease)
        {
            m_Ease = _ease;
            return this;
        }

        public Tween OnComplete(TweenCallback _action)
        {
            m_OnComplete = _action;
            return this;
        }
        #endregion

        #region Frame
        private static void Clear()
        {
            s_Running.Clear();
            s_Pending.Clear();
        }

        /// <summary>
        /// Moves every tween on by _deltaTime. A throwing OnComplete does not hold up the other
        /// tweens: the first exception is thrown again once all have moved.
        /// </summary>
        private static void Advance(float _deltaTime)
        {
            ExceptionDispatchInfo error = null;
            s_Running.AddRange(s_Pending);
            s_Pending.Clear();
            for (int i = 0; i < s_Running.Count; i++)
            {
                Tween tween = s_Running[i];
                if (tween.m_Target == null)
                {
                    s_Running.RemoveAt(i--);
                    continue;
                }
                tween.m_Elapsed += _deltaTime;
                if (tween.m_Elapsed < tween.m_Duration - 0.0001f)
                {
                    tween.m_Apply(tween.Evaluate(tween.m_Elapsed / tween.m_Duration));
                    continue;
                }
                s_Running.RemoveAt(i--);
                tween.m_Apply(1f);
                if (tween.m_OnComplete == null)
                {
                    continue;
                }
                try
                {
                    tween.m_OnComplete();
                }
                catch (Exception e)
                {
                    error ??= ExceptionDispatchInfo.Capture(e);
                }
            }
            error?.Throw();
        }

        private float Evaluate(float _t)
        {
            float s = c_Overshoot;
            switch (m_Ease)
            {
                case Ease.InBack:
                    return _t * _t * ((s + 1f) * _t - s);
                case Ease.OutBack:
                    float u = _t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    float v = _t * 2f;
                    if (v < 1f)
                    {
                        return 0.5f * (v * v * ((s + 1f) * v - s));
                    }
                    v -= 2f;
                    return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
                default:
                    return _t;
            }
        }
        #endregion
    }

    public static class ShortcutExtensions
    {
        private const string c_ScrambleChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly System.Random s_Random = new System.Random();

        public static Tween DOMove(this Transform _target, Vector3 _endValue, float _duration)
        {
            // This stub reads the start position when DOMove is called, while DOTween reads it
            // when the tween starts.
            Vector3 from = _target.position;
            return new Tween(_target, _duration, _p => _target.position = Lerp(from, _endValue, _p));
        }

        public static Tween DOScale(this Transform _target, float _endValue, float _duration)
        {
            Vector3 from = _target.localScale;
            Vector3 to = new Vector3(_endValue, _endValue, _endValue);
            return new Tween(_target, _duration, _p => _target.localScale = Lerp(from, to, _p));
        }

        public static Tween DOFade(this CanvasGroup _target, float _endValue, float _duration)
        {
            float from = _target.alpha;
            return new Tween(_target, _duration, _p => _target.alpha = from + (_endValue - from) * _p);
        }

        /// <summary>
        /// Reveals _endValue from the left; with ScrambleMode.All the part not yet revealed shows
        /// random letters and digits. At the end the text is exactly _endValue.
        /// </summary>
        public static Tween DOText(this Text _target, string _endValue, float _duration, bool _richTextEnabled, ScrambleMode _scrambleMode)
        {
            // This stub ignores _richTextEnabled, so rich-text tags are revealed character by
            // character. DOTween keeps tags whole when that flag is true.
            string end = _endValue ?? string.Empty;
            return new Tween(_target, _duration, _p =>
            {
                int shown = Math.Clamp((int)Math.Round(end.Length * _p), 0, end.Length);
                string text = end.Substring(0, shown);
                if (_scrambleMode == ScrambleMode.All)
                {
                    for (int i = shown; i < end.Length; i++)
                    {
                        text += c_ScrambleChars[s_Random.Next(c_ScrambleChars.Length)];
                    }
                }
                _target.text = text;
            });
        }

        private static Vector3 Lerp(Vector3 _from, Vector3 _to, float _p)
        {
            return new Vector3(_from.x + (_to.x - _from.x) * _p, _from.y + (_to.y - _from.y) * _p, _from.z + (_to.z - _from.z) * _p);
        }
    }
}

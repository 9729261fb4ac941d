// Stand-in for DOTween (DG.Tweening): the tweens and sequences the game starts, played over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's LoopType also has Incremental, which adds each loop's change onto the last one;
    /// this stub has only Restart and Yoyo.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// OutQuad is DOTween's default ease.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal bool killed;
        TweenCallback onComplete;

        /// <summary>
        /// Advances the tween by dt and returns true once it has ended; dt is left holding the time
        /// it did not use, for the next tween of a sequence.
        /// </summary>
        internal abstract bool Step(ref float dt);

        internal bool Run(ref float dt)
        {
            if (!Step(ref dt))
            {
                return false;
            }
            if (!killed && onComplete != null)
            {
                onComplete();
            }
            return true;
        }

        /// <summary>
        /// In DOTween, OnComplete is a generic extension that returns the same tween type, so a
        /// Tweener stays a Tweener for further chaining; here it returns a plain Tween, so SetEase
        /// or SetLoops cannot follow it.
        /// </summary>
        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Tweens play from the moment they are made, so this only hands the tween back.
        /// </summary>
        public Tween Play()
        {
            return this;
        }
    }

    public sealed class Tweener : Tween
    {
        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;

        /// <summary>
        /// start runs on the first update: it reads the start value and gives back the setter for
        /// a progress from 0 (start value) to 1 (end value).
        /// </summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            DOTween.Add(this);
        }

        /// <summary>
        /// loops -1 repeats for ever.
        /// </summary>
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            // DOTween treats loops 0 as one loop played over the full duration. Here, 0 makes end
            // 0 in Step, so the first update finds done true, applies progress 1 and ends at once
            // on the end value.
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        internal override bool Step(ref float dt)
        {
            if (target == null)
            {
                killed = true;
                return true;
            }
            if (apply == null)
            {
                apply = start();
            }
            elapsed += dt;
            float end = duration * loops;
            bool done = loops >= 0 && elapsed >= end;
            int loop = done ? loops - 1 : (int)(elapsed / duration);
            float p = done ? 1f : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            apply(ease == Ease.Linear ? p : p * (2f - p));
            dt = done ? elapsed - end : 0f;
            return done;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        /// <summary>
        /// The tween stops running on its own and plays after the ones appended before it.
        /// </summary>
        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new CallbackTween().OnComplete(callback));
            return this;
        }

        internal override bool Step(ref float dt)
        {
            while (items.Count > 0)
            {
                if (!items[0].Run(ref dt))
                {
                    return false;
                }
                items.RemoveAt(0);
            }
            return true;
        }

        sealed class CallbackTween : Tween
        {
            internal override bool Step(ref float dt)
            {
                return true;
            }
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// Tweens that run on their own; those inside a sequence are run by it.
        /// </summary>
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                float dt = Time.deltaTime;
                if (!t.killed && t.Run(ref dt))
                {
                    DOTween.tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return p => set(from + (endValue - from) * p);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = Vector3.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.position.y, y =>
            {
                Vector3 v = target.position;
                v.y = y;
                target.position = v;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                Quaternion to = Quaternion.Euler(endValue);
                return p => target.localRotation = Quaternion.Slerp(from, to, p);
            });
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation;
                return p => target.rotation = Quaternion.Slerp(from, endValue, p);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return p => target.anchoredPosition = Vector2.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = x;
                target.anchoredPosition = v;
            }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 v = target.anchoredPosition;
                v.y = y;
                target.anchoredPosition = v;
            }, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return To(target, () => get().a, a =>
            {
                Color c = get();
                c.a = a;
                set(c);
            }, endValue, duration);
        }

        /// <summary>
        /// Stops the target's running tweens without completing them; tweens inside a sequence
        /// belong to the sequence and are left alone, as in DOTween.
        /// </summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill takes an optional complete flag that first sends the tweens to
            // their end values and runs their OnComplete; this stub has no such flag and only ever
            // kills.
            List<Tween> found = DOTween.tweens.FindAll(t => t is Tweener w && ReferenceEquals(w.target, target));
            foreach (Tween t in found)
            {
                t.killed = true;
                DOTween.tweens.Remove(t);
            }
            return found.Count;
        }
    }
}

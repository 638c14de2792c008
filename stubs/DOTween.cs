// Stand-in for DOTween (DG.Tweening): the tweens the game starts, moving their values over engine time and calling
// OnComplete after duration x loops; a tween ends with its target's object.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }

    public delegate void TweenCallback();

    public class Tween
    {
        Action<Vector3> set;
        Vector3 from, to;
        float duration, elapsed;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;

        internal Tween(Transform target, Vector3 from, Action<Vector3> set, Vector3 to, float duration)
        {
            this.from = from;
            this.set = set;
            this.to = to;
            this.duration = duration;
            Engine.Every(target, null, Step);
        }

        /// <summary>
        /// A loops value of -1, which DOTween runs without end, makes this tween jump to its end
        /// value and complete on its first step.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        bool Step()
        {
            elapsed = Math.Min(elapsed + Time.deltaTime, duration * loops);
            int loop = Math.Min((int)(elapsed / duration), loops - 1);
            float part = elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) part = 1 - part;
            set(from + (to - from) * (loopType == LoopType.Incremental ? loop + part : part));
            if (elapsed < duration * loops) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.localPosition;
            return new Tween(target, p, v => target.localPosition = v, new Vector3(endValue, p.y, p.z), duration);
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tween(target, target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v.x, v.y, v.z), endValue.eulerAngles, duration);
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            Vector3 p = target.anchoredPosition3D;
            return new Tween(target, p, v => target.anchoredPosition3D = v, new Vector3(endValue, p.y, p.z), duration);
        }
    }

    // The animation set up in Unity's editor on the logo: a pulse of its scale.
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Always logs and plays a fixed pulse, scale 1 to 1.1 and back over 1 s, whereas DOTween's
        /// DORestart rewinds and replays the tweens set on the component.
        /// </summary>
        public void DORestart()
        {
            Debug.Log(name + ": animation restarts");
            transform.localScale = Vector3.one;
            transform.DOScale(1.1f, 0.5f).SetLoops(2, LoopType.Yoyo);
        }
    }
}

namespace DG.Tweening.Plugins
{
    internal class Plugin { }
}

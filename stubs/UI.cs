// Stand-in for Unity (UnityEngine.UI): the UI parts that the game's scripts use. Nothing is drawn.
using System;
using System.Collections;

namespace UnityEngine
{
    public class CanvasRenderer
    {
        private float alpha = 1;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        public Material material = new Material();

        /// <summary>
        /// Moves the canvas renderer's alpha to the given value over the duration, as frames pass.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StopAllCoroutines();
            StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
        }

        private IEnumerator Fade(float from, float to, float duration)
        {
            for (var start = Time.time; Time.time < start + duration;)
            {
                yield return null;
                canvasRenderer.SetAlpha(from + (to - from) * Math.Min(1, (Time.time - start) / duration));
            }
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// The scripts name this namespace but call none of its members.
    /// </summary>
    public static class Advertisement
    {
    }
}

/*
 * Coroutines that fade a UI or sprite target's alpha from its current value to a target alpha over
 * duration seconds, easing with Mathf.SmoothStep; they must be run through StartCoroutine. RGB
 * jumps to the target color on the first frame and only alpha is eased. Each loop checks the
 * target against Unity's null every frame and stops without finishing if it was destroyed. t
 * advances by scaled Time.deltaTime, so at Time.timeScale 0 a fade never progresses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class MMFade
{
    public static IEnumerator FadeImage(UI2DSprite target, float duration, Color color)
    {
        if (target == null)
        {
            yield break;
        }

        float currentAlpha = target.color.a;
        float t = 0.0f;

        // With duration 0.5 and 0.1 s frames, t goes 0, 0.2, 0.4 and so on; a duration of 0 makes
        // t infinite or NaN after one frame, so the loop ends and the exact target is set.
        while (t < 1.0f)
        {
            if (target == null)
            {
                yield break;
            }
            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(currentAlpha, color.a, t));
            target.color = newColor;

            yield return null;
            t += Time.deltaTime / duration;
        }

        // The last frame inside the loop had t below 1, so this snaps to the exact target color.
        target.color = color;
    }


    public static IEnumerator FadeImage(Image target, float duration, Color color)
    {
        if (target == null)
        {
            yield break;
        }

        float currentAlpha = target.color.a;
        float t = 0.0f;

        while (t < 1.0f)
        {
            if (target == null)
            {
                yield break;
            }
            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(currentAlpha, color.a, t));
            target.color = newColor;

            yield return null;
            t += Time.deltaTime / duration;
        }

        target.color = color;
    }


    public static IEnumerator FadeText(Text target, float duration, Color color)
    {
        if (target == null)
        {
            yield break;
        }

        float currentAlpha = target.color.a;
        float t = 0.0f;

        while (t < 1.0f)
        {
            if (target == null)
            {
                yield break;
            }
            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(currentAlpha, color.a, t));
            target.color = newColor;

            yield return null;
            t += Time.deltaTime / duration;
        }

        target.color = color;
    }


    public static IEnumerator FadeSprite(SpriteRenderer target, float duration, Color color)
    {
        if (target == null)
        {
            yield break;
        }

        // Reading material gives this renderer its own material instance, so only this renderer
        // fades and not the shared material.
        float currentAlpha = target.material.color.a;
        float t = 0.0f;

        while (t < 1.0f)
        {
            if (target == null)
            {
                yield break;
            }
            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(currentAlpha, color.a, t));
            target.material.color = newColor;
            // Here t is advanced before the yield; SmoothStep clamps t to 1, so the color set
            // after the loop equals the target alpha.
            t += Time.deltaTime / duration;
            yield return null;
        }

        Color c = new Color(color.r, color.g, color.b, Mathf.SmoothStep(currentAlpha, color.a, t));
        target.material.color = c;
    }


    public static IEnumerator FadeCanvasGroup(CanvasGroup target, float duration, float targetAlpha)
    {
        if (target == null)
        {
            yield break;
        }

        float currentAlpha = target.alpha;
        float t = 0.0f;

        while (t < 1.0f)
        {
            if (target == null)
            {
                yield break;
            }
            // Example: fading from 0 to 1 gives 0.5 at t = 0.5, with slower change near both ends.
            float newAlpha = Mathf.SmoothStep(currentAlpha, targetAlpha, t);
            target.alpha = newAlpha;
            t += Time.deltaTime / duration;
            yield return null;
        }

        target.alpha = targetAlpha;
    }
}

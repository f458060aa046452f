/*
 * Static LeanTween helpers: alpha fades for a TextAdapter, a UI Image and a SpriteRenderer, plus a
 * scale bump. Each fade cancels every tween on the target's GameObject, then tweens from the
 * current alpha to the target value. It writes that value into a copy of the starting color, so
 * RGB stays as it was when the fade began.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

public class GenericAnimations : MonoBehaviour
{
    public static void FadeText(TextAdapter adapter, float to = 0, float time = .4f)
    {
        if (adapter == null)
            return;

        LeanTween.cancel(adapter.gameObject);

        var color = adapter.color;

        LeanTween.value(adapter.gameObject, adapter.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((float val) =>
        {
            if (adapter == null)
                return;

            color.a = val;
            adapter.color = color;
        });
    }

    public static void FadeUIImage(Image image, float to = 0, float time = .4f)
    {
        if (image == null)
            return;

        LeanTween.cancel(image.gameObject);

        var color = image.color;

        LeanTween.value(image.gameObject, image.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((float val) =>
        {
            // Unity's overloaded null check treats a destroyed Image as null, so a tween that
            // outlives it skips the write.
            if (image == null)
                return;

            color.a = val;
            image.color = color;
        });
    }

    public static void FadeSpriteRenderer(SpriteRenderer image, float to = 0, float time = .4f)
    {
        if (image == null)
            return;

        LeanTween.cancel(image.gameObject);

        var color = image.color;

        LeanTween.value(image.gameObject, image.color.a, to, time).setEase(LeanTweenType.easeInOutSine).setOnUpdate((float val) =>
        {
            if (image == null)
                return;

            color.a = val;
            image.color = color;
        });
    }

    public static void ScaleBump(GameObject go, float bumpSize, float duration)
    {
        LeanTween.cancel(go);
        // Jumps to bumpSize, then eases back with a slight easeOutBack overshoot to unit scale,
        // not to the object's own scale.
        go.transform.localScale = Vector3.one * bumpSize;
        LeanTween.scale(go, Vector3.one, duration).setEase(LeanTweenType.easeOutBack);
    }
}

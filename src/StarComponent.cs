using UnityEngine;

/// <summary>
/// A row of star images; the first n are shown.
/// </summary>
public class StarComponent : MonoBehaviour
{
    [SerializeField] private GameObject[] _stars;

    /// <summary>
    /// With animate, stars that were hidden pop in from zero scale.
    /// </summary>
    public void SetActiveStars(int amount, bool animate)
    {
        for (int i = 0; i < _stars.Length; i++)
        {
            var star = _stars[i];
            bool show = i < amount;
            if (show && animate && !star.activeSelf)
            {
                star.transform.localScale = Vector3.zero;
                LeanTween.scale(star, Vector3.one, .4f).setEaseOutCirc();
            }

            star.SetActive(show);
        }
    }
}

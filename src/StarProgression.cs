/*
 * Drives a filled Image as a progress bar: Awake switches it to Filled and empties it, then
 * SetProgress sets the fill fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarProgression : MonoBehaviour
{
    [SerializeField]
    private Image _progressImage;

    private void Awake()
    {
        _progressImage.type = Image.Type.Filled;
        _progressImage.fillAmount = 0;
    }

    /// <summary>
    /// Image clamps fillAmount to 0..1.
    /// </summary>
    public void SetProgress(float progress)
    {
        _progressImage.fillAmount = progress;
    }
}

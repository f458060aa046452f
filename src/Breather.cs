/*
 * Makes a UI element pulse in scale while it is enabled, and restores its scale when it is
 * disabled. With UntilClicked set, a click stores a PlayerPrefs flag keyed by the GameObject name.
 * Once that flag is set, later sessions skip both the pulse and the click listener.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Breather : MonoBehaviour
{
    public float StartDelay = 2f;
    public float Duration = 0.8f;
    public float ScaleAmount = 1.14f;
    public bool UntilClicked = false;

    Vector3 baseScale;

    private void Start()
    {
        baseScale = transform.localScale;

        if (UntilClicked)
        {
            if (PlayerPrefs.GetInt(gameObject.name, 0) == 1)
                return;

            GetComponent<Button>().onClick.AddListener(OnClick);
        }
    }

    private void OnEnable()
    {
        // A button clicked in an earlier session does not breathe again.
        if (UntilClicked && PlayerPrefs.GetInt(gameObject.name, 0) == 1)
            return;

        Breathe();
    }

    private void OnDisable()
    {
        Dismiss();
    }

    void Dismiss()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = baseScale;
    }

    void OnClick()
    {
        PlayerPrefs.SetInt(gameObject.name, 1);
        Dismiss();
    }

    private IEnumerator DelayedStart()
    {
        yield return new WaitForSecondsRealtime(StartDelay);
        Breathe();
    }

    private void Breathe()
    {
        // Ping-pongs between the current scale and ScaleAmount on every axis. It runs on unscaled
        // time, so it keeps going while Time.timeScale is zero.
        LeanTween.scale(gameObject, Vector3.one * ScaleAmount, Duration).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setIgnoreTimeScale(true);
    }
}

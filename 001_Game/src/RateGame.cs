// Plain stand-in for the rating prompt plug-in: it logs and opens the store page.
using UnityEngine;

public class RateGame : MonoBehaviour
{
    public static RateGame instance;

    [SerializeField] private string _storeUrl = "market://details?id=com.colorgarden";

    private bool _didPrompt;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Prompts once per session unless forced.
    /// </summary>
    public void TriggerRating(bool force)
    {
        if (_didPrompt && !force)
        {
            return;
        }

        _didPrompt = true;
        Debug.Log("[RateGame] Rating prompt: " + _storeUrl);
        Application.OpenURL(_storeUrl);
    }
}

// Plain stand-in for the rating prompt plug-in: it logs and opens the store page.
using UnityEngine;

public class RateGame : MonoBehaviour
{
    public static RateGame instance;

    [SerializeField] private string _storeUrl = "market://details?id=com.colorgarden";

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

    public void TriggerRating(bool force)
    {
        Debug.Log("[RateGame] Rating prompt: " + _storeUrl);
        Application.OpenURL(_storeUrl);
    }
}

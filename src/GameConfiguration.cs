/*
 * Scene object that survives scene loads and publishes itself as a static instance. It copies the
 * debug flag into the static DebugMode, shows the logger object only in debug mode, and starts
 * notifications if they are enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameConfiguration : MonoBehaviour
{
    public static GameConfiguration instance;
    [SerializeField] private bool _debugMode;
    [SerializeField] private GameObject _SRLogger;
    public static bool DebugMode;
    [SerializeField] bool _useNotifications = true;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        DebugMode = _debugMode;
        _SRLogger.SetActive(DebugMode);
        if (_useNotifications)
        {
            NotificationManager.Initialize();
        }
    }
    void Start()
    {
        Application.targetFrameRate = 60;
    }

}

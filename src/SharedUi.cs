using UnityEngine;

/// <summary>
/// The UI shared by the lobby and game scenes; shows or hides the lobby buttons.
/// </summary>
public class SharedUi : MonoSingleton<SharedUi>
{
    [SerializeField] private GameObject _lobbyButtons;

    public void ShowLobbyButtons(bool show)
    {
        _lobbyButtons.SetActive(show);
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
    }
}

/// <summary>
/// Scene numbers: lobby is 0 and game is 1.
/// </summary>
public static class SceneConsts
{
    public const int Lobby = 0;
    public const int Game = 1;
}

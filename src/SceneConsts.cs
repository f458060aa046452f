/// <summary>
/// Constant values are copied into every place that uses them.
/// </summary>
public static class SceneConsts
{
    public const int Lobby = 0;
    public const int Game = 1;
}

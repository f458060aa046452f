namespace Game.ElroTec.Scripts.Common
{
    /// <summary>
    /// Which side a navigation button steps toward.
    /// </summary>
    public enum NavigationButtonSign
    {
        Left,
        Right
    }
}

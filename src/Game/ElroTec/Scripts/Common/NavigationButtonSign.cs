/*
 * Two values, Left and Right, for a navigation button's direction.
 */
namespace Game.ElroTec.Scripts.Common
{
    public enum NavigationButtonSign
    {
        Left,
        Right
    }
}

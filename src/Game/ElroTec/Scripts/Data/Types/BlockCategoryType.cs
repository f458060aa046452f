/*
 * A byte-backed enum of block categories, from ground to objects.
 */
namespace Game.ElroTec.Scripts.Data.Types
{
    public enum BlockCategoryType : byte
    {
        Ground,
        Animals,
        People,
        Plants,
        Buildings,
        Objects
    }
}

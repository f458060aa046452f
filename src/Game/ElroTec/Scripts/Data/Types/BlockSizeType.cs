/*
 * A byte-backed enum of block footprints: one-by-one or two-by-two.
 */
namespace Game.ElroTec.Scripts.Data.Types
{
    public enum BlockSizeType : byte
    {
        OneByOne,
        TwoByTwo
    }
}

/*
 * Mutable integer triple, stored in tile state for each drawn block.
 */
namespace ColorGarden
{
    public class Coords3D
    {
        public int x;
        public int y;
        public int z;
    }
}

/*
 * Mutable pair of integer coordinates, stored as a tile's position.
 */
namespace ColorGarden
{
    public class Coords2D
    {
        public int x;
        public int y;
    }
}

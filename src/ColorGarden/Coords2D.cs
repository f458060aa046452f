namespace ColorGarden
{
    /// <summary>
    /// A class, so equality is by reference; compare x and y instead.
    /// </summary>
    public class Coords2D
    {
        public int x;
        public int y;
    }
}

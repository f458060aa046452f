namespace ColorGarden
{
    /// <summary>
    /// A class, so ContainsBlock has to compare the fields one by one.
    /// </summary>
    public class Coords3D
    {
        public int x;
        public int y;
        public int z;
    }
}
